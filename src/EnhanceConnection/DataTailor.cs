/*
 * Looks up one horse entry in a horse JSON array, either by its "horse_id" value or by its
 * position, and turns it into a list of material entries for display. Both public lookups return
 * null when no entry is found. Otherwise they hand the entry to the virtual
 * CreateMaterialInformationList, which subclasses override together with the two sprite-name
 * hooks.
 */
using System.Collections.Generic;
using UnityEngine;
using EnhanceConnection;

namespace EnhanceConnection
{
	public class DataTailor
	{
		public DataTailor()
		{
		}
		
		/// <summary>
		/// Walks the entries in order and returns the first one whose "horse_id" string parses to
		/// i_id. For example, ids "3" and "7" with i_id 7 return the second entry. int.Parse throws
		/// if the string is not a whole number.
		/// </summary>
		public JSONObject FindHorseJsonData(JSONObject i_horseJson, int i_id)
		{ 
			// horseJsonを1つずつ探索
			for(int no = 0; no < i_horseJson.Count; no++)
			{
				JSONObject horseJson = i_horseJson[no];

				// idが一致するかを見る
				if(int.Parse(horseJson["horse_id"].str) != i_id)
					continue;

				return horseJson;
			}

			// 空の状態を返す
			return null;
		}
		
		// 競走馬のid情報を元に、表示する素材リストを生成する。
		// id情報は、競走馬が現在所持しているもの。
		public List<FrameEnhanceMaterial.MaterialInformation> CreateMaterialInformationListByHorseId(
			JSONObject i_horseJson,
			JSONObject i_itemDataJson,
			int i_horseId)
		{ 
			// 渡されたJSONを元に、外部から欲しいidの情報を探し出す
			JSONObject horseJson = FindHorseJsonData(i_horseJson, i_horseId);
			
			// 競走馬情報が見つからなかったら空を返す
			if(horseJson == null)
				return null;

			return CreateMaterialInformationList(horseJson, i_itemDataJson);
		}
		
		
		/// <summary>
		/// Selects the entry by position instead of by id. An index equal to or above Count returns
		/// null before the array is read.
		/// </summary>
		public List<FrameEnhanceMaterial.MaterialInformation> CreateMaterialInformationListByIndex(
			JSONObject i_horseJson,
			JSONObject i_itemDataJson,
			int i_index)
		{
			// インデックスの情報を外部から取得できなかった場合
			if(i_index >= i_horseJson.Count)
				return null;

			JSONObject horseJson= i_horseJson[i_index];

			// 競走馬情報が見つからなかったら空を返す
			if(horseJson == null)
				return null;

			return CreateMaterialInformationList(horseJson, i_itemDataJson);
		}
		
		// 競走馬情報を元に、必要素材リストをセットしていく
		// JSONは強化する競走馬情報全部入っているので、その中から
		// 欲しい情報のみ抜き出して、リストにセットしていく
		protected virtual List<FrameEnhanceMaterial.MaterialInformation> CreateMaterialInformationList(
			JSONObject i_horseJson,
			JSONObject i_itemDataJson)
		{
			// MaterialInformation型のリストを生成
			List<FrameEnhanceMaterial.MaterialInformation> materialList = new List<FrameEnhanceMaterial.MaterialInformation>(); 

			// The base version returns a new empty list, not null, so a horse that was found
			// always yields a list.
			return materialList;
		}
		
		// サブクラスごとの問合せ取得先の名前を作る。
		// サブクラシ用があれば、最終的な名前を作る
		protected virtual string CreateEnhanceMaterialBaseSpriteName(string i_id)
		{
			// Returns the id unchanged; subclasses override this to build a sprite name from it.
			return i_id;
		}
		
		// サブクラスごとの問合せ取得先の名前を作る。
		// サブクラシ用があれば、最終的な名前を作る
		protected virtual string CreateEnhanceMaterialNameSpriteName(string i_id)
		{
			return i_id;
		}
	}
}
