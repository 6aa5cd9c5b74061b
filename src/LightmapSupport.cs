/*
 * Loads lightmap color textures named by consecutive index, either from Resources under a
 * per-model folder or from an AssetBundle, into one shared static list, and pushes that list into
 * LightmapSettings. Each load first clears the current list. It then keeps probing index 0, 1, 2
 * and so on until a texture is not found, so a gap ends the search even if higher indices exist.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// ルートディレクトリ直下に『lightmaps/([モデル名])/Lightmap-[index]_comp_light.png』を仕込んでおく。
/// Resourcesとしてromに吸わせてやっつけている。
/// 
/// AssetBundle中から特定の名前の
/// テクスチャーファイルに見立てたものを検索、見つかればLightMapDataにブチ込んでいく。
/// 
/// </summary>
public class LightmapSupport
{
	private static List<LightmapData> lightMapDataList = new List<LightmapData>();
	private static LightmapData[] lightMapDataArray = null;
	private const string RESOURCE_LIGHTMAP_ROOT = "lightmaps";

	public static void ChangeLightmap(string i_modelName)
	{
		//!< まずLightMapを解除する
		ClearLightmap();

		//!< 読み込むべきLightMapファイルがあるか探し続ける
		bool searchCompleteFlag = false;
		while (!searchCompleteFlag) {
			// The list count doubles as the next index, so the first pass asks for
			// lightmaps/<model>/Lightmap-0_comp_light.
			string searchPath = RESOURCE_LIGHTMAP_ROOT + "/" + i_modelName + "/" + GetLightMapFileName(lightMapDataList.Count);

			//!< Resources直下のファイルの検出を試みる
			Texture2D searchLoadTexture = Resources.Load(searchPath) as Texture2D;

			//!< もしもテクスチャファイルが見つからない場合は、LightMapは終了しているため、検索も終了させる
			if (searchLoadTexture == null) {
				// LightMap終了
				searchCompleteFlag = true;
				break;
			}

			LightmapData tmplightMapData = new LightmapData();
			tmplightMapData.lightmapColor = searchLoadTexture;

			//!< ここでライトマップに登録するところまでを整備
			lightMapDataList.Add(tmplightMapData);
		}
		// Applied even when nothing was found, which leaves the scene with no lightmaps.
		ApplyToLightMapSettings();
	}

	/// <summary>
	/// AssetBundle中にあるstage用のLightMapを使用する
	/// </summary>
	public static void ChangeLightmapFromAssetBundle(AssetBundle i_asset) {
		//!< まずLightmapを解除する
		ClearLightmap();

		//!< 読み込むべきLightMapファイルがあるか探し続ける
		bool searchCompleteFlag = false;
		while (!searchCompleteFlag) {
			string searchPath = UtilityFunction.FindAssetName(i_asset, GetLightMapFileName(lightMapDataList.Count), true);
			//!< もしもテクスチャファイルが見つからない場合は、LightMapは終了しているため、検索も終了させる
			if (searchPath == string.Empty) {
				searchCompleteFlag = true;
				break;
			}

			// If the asset is not a Texture2D the as-cast gives null, and that null is still added
			// as an entry.
			Texture2D searchLoadTexture = i_asset.LoadAsset(searchPath) as Texture2D;

			LightmapData tmplightMapData = new LightmapData();
			tmplightMapData.lightmapColor = searchLoadTexture;

			//!< ここでライトマップに登録するところまでを整備
			lightMapDataList.Add(tmplightMapData);
		}
		ApplyToLightMapSettings();
	}

	/// <summary>
	/// LightMapを解除する
	/// </summary>
	public static void ClearLightmap() {
		for (int i = 0 ; i < lightMapDataList.Count ; i ++) {
			Resources.UnloadAsset(lightMapDataList[i].lightmapColor);
			lightMapDataList[i].lightmapColor = null;
		}
		lightMapDataList.Clear();
		// Applying the emptied list stops LightmapSettings from pointing at the unloaded textures.
		ApplyToLightMapSettings();
	}


	/// <summary>
	/// LightmapSettingsに登録させる
	/// </summary>
	private static void ApplyToLightMapSettings() {
		LightmapSettings.lightmaps = lightMapDataList.ToArray();
	}


	/// <summary>
	/// LightMapのファイル名称まで作る
	/// </summary>
	/// <returns>The light map file name.</returns>
	private static string GetLightMapFileName(int i_lightMapIndex) {
		// Index 3 yields Lightmap-3_comp_light, with no extension.
		return "Lightmap-" + i_lightMapIndex + "_comp_light";
	}
}
