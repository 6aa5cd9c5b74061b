/*
 * Sends a dialog id and its JSON string to utp/index, then reads graphicPass and mainDataArray, a
 * list of rows. Each non-null row becomes an ArrayList of cells.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Utp
/// </summary>
public class HttpConnectionUtp : HttpConnectionScriptBase
{
	/// <summary>
	/// 画像の表示の可否を返す
	/// </summary>						
	public string graphicPass = string.Empty;
	/// <summary>
	/// 画像関連のデータ
	/// </summary>						
	public ArrayList mainDataArray;
	/// <summary>
	/// テストデータ
	/// </summary>						
	public byte[] test = null;							// Test

	public HttpConnectionUtp()
	{
	}

	public bool initSendData(int dialogId, string jsonString)
	{
		ConnectionData instance =  ConnectionData.getInstance();

		setUrl(UtilityFunction.makeURL("game", "utp/index"));
		
		Hashtable dataHashtable = new Hashtable();
		dataHashtable.Add( "dialogId", string.Empty + dialogId );
		dataHashtable.Add( "jsonString", "" + jsonString );
		setFormData( dataHashtable );

		return true;
	}

	public override bool reciveResultData(Hashtable reciveData)
	{
		graphicPass = ((JSONObject)reciveData ["graphicPass"]).str;
		// The list is rebuilt on each reply, so rows from an earlier call are not kept.
		mainDataArray = new ArrayList();
		foreach (object obj in ((JSONObject)reciveData["mainDataArray"]).list)
		{
			if (obj.ToString().CompareTo("null") != 0)
			{
				JSONObject json = new JSONObject(obj.ToString());
				ArrayList a = new ArrayList();
				for (int i = 0; i < json.Count; ++i)
				{
					// A cell with children is taken as a list of integers; for example, [1,2,3]
					// becomes an ArrayList holding 1, 2 and 3. int.Parse throws if any child is
					// not an integer.
					if (0 < json.list [i].Count)
					{
						ArrayList b = new ArrayList();
						foreach (object pos in json.list[i].list)
						{
							b.Add(int.Parse(pos.ToString()));
						}
						a.Add(b);
					}
					else
					{
						string value = json.list[i].str;
						// When a cell has no string form, its number is used instead; for example,
						// 5 becomes "5".
						if (value == null)
						{
							value = json.list[i].n.ToString();
						}

						a.Add(value);
					}
				}			
				mainDataArray.Add(a);
			}
		}		

		return true;
	}
}
