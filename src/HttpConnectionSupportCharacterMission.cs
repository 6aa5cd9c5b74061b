/*
 * Reports a mission type and id to farm/supportcharactermission. From the reply it reads the
 * reward comment, the present-icon count to add, the next mission number, the capture-screen flag
 * and a list of next missions. Each non-null entry of mission_notification becomes a Hashtable in
 * nextMissionList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ミッションによるサポキャラの加算を行う
/// </summary>
public class HttpConnectionSupportCharacterMission : HttpConnectionScriptBase
{
	/// <summary>
	/// ミッションをクリアしたときに貰えるコメント
	/// </summary>						
	public string rewardComment = string.Empty;
	/// <summary>
	/// ミッションのクリアでプレゼントアイコンを加算する数
	/// </summary>						
	public int rewardPresentIconCountAddNum;
	/// <summary>
	/// 次に受けることができるミッションのリスト
	/// </summary>						
	public ArrayList nextMissionList;
	/// <summary>
	/// 次のミッションの番号
	/// </summary>						
	public int missionNum;
	/// <summary>
	/// 捕獲画面開放フラグ
	/// </summary>						
	public int captureOpenFlag;

	public HttpConnectionSupportCharacterMission()
	{
	}

	public bool initSendData(string type,string id)
	{
		setUrl( UtilityFunction.makeURL("game","farm/supportcharactermission"));
		Hashtable dataTable = new Hashtable();
		setFormData( dataTable );

		dataTable.Add("type", "" + type);
		dataTable.Add("id", "" + id);

		return true;
	}

	public override bool reciveResultData( Hashtable reciveData )
	{

		rewardComment = ((JSONObject)reciveData["reward_comment"]).str;
		// These integer fields are parsed with int.Parse and throw if their text is not an
		// integer, leaving the later fields unset.
		rewardPresentIconCountAddNum = int.Parse( ((JSONObject)reciveData["reward_present_icon_count_add_num"]).str );
		missionNum = int.Parse(((JSONObject)reciveData["mission_num"]).str);
		captureOpenFlag = int.Parse(((JSONObject)reciveData["capture_open_flag"]).str);
		nextMissionList = new ArrayList();
		List<JSONObject> mission_notification = ((JSONObject)reciveData["mission_notification"]).list;
		
		foreach (object obj in mission_notification) {
			// Entries whose text is "null" are skipped.
			if(obj.ToString().CompareTo("null") != 0){
				JSONObject json = new JSONObject(obj.ToString());
				Hashtable ht = new Hashtable();
				for (int i = 0; i < json.list.Count; i++) {
					string key = json.keys[i];
					// String values are stored as their text, and other values as their JSON text;
					// for example, "abc" becomes abc, while the number 3 becomes "3" and a nested
					// object keeps its braces.
					string value = (json.list[i].IsString ? json.list[i].str : json.list[i].ToString());
					ht.Add(key, value);
				}
				nextMissionList.Add(ht);
			}
		}
		return true;
	}
}
