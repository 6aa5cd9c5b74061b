/*
 * Keeps URL and post-data pairs as a stack for back navigation, newest on top. Pop never removes
 * the last remaining entry, so after the first Push a newest log always exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// URLログ.
public class UrlLog
{
	// 履歴があるかどうか.
	public bool HasHistory {
		// Two or more entries mean there is a page to go back to.
		get{ return (this.urls.Count >= 2); }
	}

	// ログを保存.
	public void Push(string i_url, string i_post)
	{
		this.urls.Push(new Log(i_url, i_post));		
	}

	// ログを破棄.
	public void Pop()
	{
		if(!this.HasHistory)
		{
			return;
		}

		this.urls.Pop();
	}

	// 最新のログを取得.
	public Log GetNewestLog()
	{
		// Stack.Peek throws InvalidOperationException when nothing has been pushed.
		return this.urls.Peek();
	}

	// 最初のログを取得.
	public Log GetOldestLog()
	{
		if(this.urls.Count <= 0)
		{
			return null;
		}

		// Stack enumeration runs newest first, so the last element is the first pushed.
		return this.urls.ElementAt(this.urls.Count - 1);
	}

	// 一つ前のログを取得.
	public Log GetPrevLog()
	{
		if(!this.HasHistory)
		{
			return null;
		}

		// Index 1 is the entry just below the newest.
		return this.urls.ElementAt(1);
	}

	////////////////////////////////////////

	// URLログスタック.
	private Stack<Log> urls = new Stack<Log>();

	////////////////////////////////////////

	// URLログ.
	public class Log
	{
		// URL.
		public string Url { get; private set; }

		// ポスト情報.
		public string Post { get; private set; }
		
		////////////////////////////////////////

		public Log(string i_url, string i_post)
		{
			this.Url = i_url;
			this.Post = i_post;
		}
	}
}
