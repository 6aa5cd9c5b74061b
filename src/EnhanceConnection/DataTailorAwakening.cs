/*
 * Builds the awakening material list from the "awakening_items" object of a horse entry, with one
 * entry for each item id key. Each entry gets a sprite name and a name asset key built from the
 * id. The required count comes from the item's value, and the owned count comes from the item data
 * JSON.
 */
using System.Collections.Generic;
using EnhanceConnection;

namespace EnhanceConnection
{
	public class DataTailorAwakening : DataTailor
	{
		public DataTailorAwakening()
		{
		}

		// 競走馬情報を元に、必要素材リストをセットしていく
		// JSONは強化する競走馬情報全部入っているので、その中から
		// 欲しい情報のみ抜き出して、リストにセットしていく
		protected override List<FrameEnhanceMaterial.MaterialInformation> CreateMaterialInformationList(
			JSONObject i_horseJson,
			JSONObject i_itemDataJson)
		{
			// MaterialInformation型のリストを生成
			List<FrameEnhanceMaterial.MaterialInformation> materialList = new List<FrameEnhanceMaterial.MaterialInformation>(); 
			
			// 強化素材を探索		
			JSONObject awakeningItemsJson = JsonUtility.getByJsonToJSONObject(i_horseJson, "awakening_items");
			if(awakeningItemsJson != null && awakeningItemsJson.Count > 0)
			{
				// Each key is an item id, and its value is the count needed, stored as a string.
				// int.Parse throws if the value is not a whole number.
				foreach(string key in awakeningItemsJson.keys)
				{
					// 強化に使用するアイテム数取得
					FrameEnhanceMaterial.MaterialInformation materialInfo
						= new FrameEnhanceMaterial.MaterialInformation();
					
					// IDが何番かで、強化に使う素材がどれかが分かる
					materialInfo.baseSpriteName = CreateEnhanceMaterialBaseSpriteName(key);
					materialInfo.nameTextureAssetKey = CreateEnhanceMaterialNameSpriteName(key);
					materialInfo.useCount = int.Parse(awakeningItemsJson[key].str);							
					// The owned count is the value under the same id in i_itemDataJson, with 0
					// passed as the fallback.
					materialInfo.hasCount = JsonUtility.getByJsonToInteger(i_itemDataJson, key, 0);
					materialList.Add(materialInfo);		
				}
			}
			
			// A missing or empty "awakening_items" object gives an empty list.
			return materialList;
		}

		// サブクラスごとの問合せ取得先の名前を作る。
		// サブクラシ用があれば、最終的な名前を作る
		protected override string CreateEnhanceMaterialBaseSpriteName(string i_id)
		{
			// IDの2文字目を画像名の番号として使う
			string resultStr = i_id.Substring(1,1);
			// Only the second character of the id is used, so "12345" gives "item_LCcup_02".
			// Substring throws for an id shorter than two characters.
			return "item_LCcup_0" + resultStr;
		}
		
		// サブクラスごとの問合せ取得先の名前を作る。
		// サブクラシ用があれば、最終的な名前を作る
		protected override string CreateEnhanceMaterialNameSpriteName(string i_id)
		{
			// For example, "12345" becomes "item_name_12345".
			return "item_name_"+i_id;
		}
	}
}
