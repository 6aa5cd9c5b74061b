/*
 * Keeps HttpConnectionScriptBase objects in a dictionary under integer keys, up to a configurable
 * number of entries. Each addDate call stores or replaces the entry for its key and then trims the
 * cache if it has grown too large. Which entry is dropped depends on where the new key sits
 * relative to the smallest and largest keys currently stored.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャッシュデータを管理するクラス
/// </summary>
public class CacheDataManager {

	// キャッシュデーターのデフォルトの最大保存数
	public const int DEFAULT_MAX_SAVE_DATA_NUM = 10;

	// キャッシュデーターの最大保存数
	public int maxSaveDataNum { get; set; }

	// データ保存用Dictionary
	private Dictionary<int, HttpConnectionScriptBase>	dataDictionary;

	public CacheDataManager()
	{
		dataDictionary = new Dictionary<int, HttpConnectionScriptBase>();

		this.maxSaveDataNum = DEFAULT_MAX_SAVE_DATA_NUM;
	}

	/// <summary>
	/// キャッシュデータを追加する
	/// </summary>
	/// <param name="key">登録キー</param>
	/// <param name="val">登録したいデータ</param>
	public void addDate(int key, HttpConnectionScriptBase val)
	{
		// Replacing an existing key does not grow the count, so no entry is evicted in that case.
		dataDictionary[key] = val;

		DelteOverSaveData(key);
	}

	/// <summary>
	/// 指定したキーのデータが登録しているか確認する
	/// </summary>
	/// <returns><c>true</c> ある <c>false</c> ない</returns>
	/// <param name="key">登録キー</param>
	public bool isExistKey(int key)
	{
		return dataDictionary.ContainsKey(key);
	}

	/// <summary>
	/// 指定したキーのデータを取得する
	/// </summary>
	/// <returns>登録データ </returns>
	/// <param name="key">登録キー</param>
	public HttpConnectionScriptBase getData(int key)
	{
		// Indexing a key that is not present throws KeyNotFoundException; check isExistKey first.
		return dataDictionary[key];
	}

	/// <summary>
	/// 登録しているすべてのデータ削除する
	/// </summary>
	public void allDataDelete()
	{
		dataDictionary.Clear();
	}

	/// <summary>
	/// 保存最大数以上になったら、古いデータを削除する
	/// </summary>
	private void DelteOverSaveData(int addKey)
	{
		// With the default limit of 10 and keys 1 to 10, adding 11 removes key 1, adding 0 removes
		// the largest key, and adding a key that falls between the current minimum and maximum
		// evicts nothing and only logs.
		if ( this.maxSaveDataNum < dataDictionary.Count ) {

			int minKey = getMinKey();
			int maxKey = getMaxKey();

			if( addKey == minKey) {

				dataDictionary.Remove (maxKey);
			}
			else if( maxKey <= addKey){

				dataDictionary.Remove (minKey);
			}
			else {

				Debug.Log("error CacheDataManager DelteOverSaveData notDelete");
			}
		}
	}

	// データ保存用Dictionaryから最小キーを取得する
	private int getMinKey()
	{
		// -1 marks that no key has been seen yet; an empty dictionary returns -1.
		int minKey = -1;

		foreach ( KeyValuePair<int, HttpConnectionScriptBase> pair in  dataDictionary) {
			if( (pair.Key < minKey) || (minKey == -1)) {
				minKey = pair.Key;
			}
		}

		return minKey;
	}

	// データ保存用Dictionaryから最大キーを取得する
	private int getMaxKey()
	{
		int maxKey = -1;

		foreach ( KeyValuePair<int, HttpConnectionScriptBase> pair in  dataDictionary) {
			if( (maxKey < pair.Key) || (maxKey == -1)) {
				maxKey = pair.Key;
			}
		}

		return maxKey;
	}
}
