/*
 * Builds the decoration material list from the "awakening_items" object of a horse entry, with one
 * entry for each item id key. Only the base sprite name and the two counts are filled;
 * nameTextureAssetKey is left at its default.
 */
using System.Collections.Generic;
using EnhanceConnection;

namespace EnhanceConnection
{
	public class DataTailorDecoration : DataTailor
	{
		public DataTailorDecoration()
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
			
			// 装飾素材を探索
			JSONObject decorationItemsJson = JsonUtility.getByJsonToJSONObject(i_horseJson, "awakening_items");
			if(decorationItemsJson != null && decorationItemsJson.Count > 0)
			{
				foreach(string key in decorationItemsJson.keys){
					// 強化に使用するアイテム数取得
					FrameEnhanceMaterial.MaterialInformation materialInfo
						= new FrameEnhanceMaterial.MaterialInformation();
					
					// IDが何番かで、強化に使う素材がどれかが分かる
					materialInfo.baseSpriteName = CreateEnhanceMaterialBaseSpriteName(key);
					// The required count is parsed from the key's string value, and int.Parse
					// throws on a non-number. The owned count is read from the item data JSON with
					// 0 as the fallback.
					materialInfo.useCount = int.Parse(decorationItemsJson[key].str);
					materialInfo.hasCount = JsonUtility.getByJsonToInteger(i_itemDataJson, key, 0);
					materialList.Add(materialInfo);		
				}
			}
			
			// A missing or empty items object gives an empty list.
			return materialList;
		}
		
		// サブクラスごとの問合せ取得先の名前を作る。
		// サブクラシ用があれば、最終的な名前を作る
		protected override string CreateEnhanceMaterialBaseSpriteName(string i_id)
		{
			// For example, id "305" gives "item_decoration_305".
			return "item_decoration_"+i_id;
		}
	}
}
