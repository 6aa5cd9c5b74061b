/*
 * Fetches talk data for one talk id from charactertalk/index. The reply's objectDataArray and
 * eventDataArray are unpacked into two ArrayLists of rows by the same conversion. Each non-null
 * row becomes an ArrayList whose cells are either an ArrayList of ints or a string.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// キャラクタートーク情報を取得する
/// </summary>
public class HttpConnectionCharactarTalk : HttpConnectionScriptBase
{
	public ArrayList objectDataArray;
	public ArrayList eventDataArray;
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public bool initSendData( int talk_id )
	{
		ConnectionData connectionData = ConnectionData.getInstance();
	
		// URLの生成
		setUrl( UtilityFunction.makeURL ( "game", "charactertalk/index" ) );
		
		// POST用パラメータの生成
		Hashtable hashData = new Hashtable();
		hashData.Add ( "talk_id", talk_id.ToString() );
		setFormData (hashData);

		return true;
	}

	/// <summary>
	/// 応答データの受け取り処理
	/// </summary>
	public override bool reciveResultData( Hashtable reciveData )
	{
		Debug.Log("HttpConnectionCharactarTalk::reciveResultData");		
		
		// オブジェクト再生用
		objectDataArray = new ArrayList();
		// イベント会話時の行用
		eventDataArray = new ArrayList();
		// Each row is turned back into text and reparsed as its own JSONObject. A row
		// [[1,2],"hi",3] becomes an ArrayList holding ArrayList{1,2}, "hi" and "3".
		foreach( object o in ( ( JSONObject )reciveData[ "objectDataArray" ] ).list )
		{
			// Rows whose text is exactly null are skipped, so objectDataArray can be shorter than
			// the JSON array and its indexes need not line up with it.
			if ( o.ToString().CompareTo ( "null" ) != 0 )
			{
				JSONObject j = new JSONObject( o.ToString() );
				ArrayList objectData = new ArrayList();
				for ( int i = 0 ; i < j.Count ; i++ )
				{
					JSONObject pubdata = j.list[i];
					// A cell with elements is treated as a list of integers. int.Parse throws
					// FormatException on an element such as 1.5 or plain text.
					if ( 0 < pubdata.Count )
					{
						ArrayList keyData = new ArrayList();
						foreach ( object o2 in pubdata.list )
						{
							keyData.Add( int.Parse( o2.ToString() ) );
						}
						objectData.Add ( keyData );	
					}
					else
					{
						string s = pubdata.str;
						// When the cell carries no string, its numeric value is written out as
						// text, so 3 is stored as "3".
						if ( null == s )
						{
							s = pubdata.n.ToString();
						}
						objectData.Add( s );
					}
				}
				objectDataArray.Add ( objectData );
			}
		}

		// Applies the same conversion to the event rows. Both keys must exist in the reply, or the
		// cast yields null and .list throws.
		foreach( object o in ( ( JSONObject )reciveData[ "eventDataArray" ] ).list )
		{
			if ( o.ToString().CompareTo ( "null" ) != 0 )
			{
				JSONObject j = new JSONObject( o.ToString() );
				ArrayList eventData = new ArrayList();
				for ( int i = 0 ; i < j.Count ; i++ )
				{
					JSONObject pubdata = j.list[i];
					if ( 0 < pubdata.Count )
					{
						ArrayList keyData = new ArrayList();
						foreach ( object o2 in pubdata.list )
						{
							keyData.Add( int.Parse( o2.ToString() ) );
						}
						eventData.Add ( keyData );	
					}
					else
					{
						string s = pubdata.str;
						if ( null == s )
						{
							s = pubdata.n.ToString();
						}
						eventData.Add( s );
					}
				}
				eventDataArray.Add ( eventData );
			}
		}

		return true;
	}
}
