/*
 * Builds and keeps up a set of material frames from a list of material information. It reuses
 * existing frame objects, instantiates missing ones from a Resources prefab and destroys extras.
 * Each frame receives the atlas and texture container held here, then the set is positioned by an
 * ObjectAligner added in Awake. The direction and spacing used are remembered for later calls. A
 * null or empty list hides the frames and shows a placeholder label instead. A box collider sized
 * from the frames' Background children can turn the area into a button that opens a dialog with
 * stored text. CanUseMaterials and UsedHasUpdates run the per-frame count checks across every
 * frame.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

/// <summary>
/// 素材枠数を管理する.
/// </summary>
public class FrameEnhanceMaterialManager : MonoBehaviour
{
	#region SerializeField variable

	/// <summary>
	/// 向上素材フレームプレハブ名.
	/// </summary>
	[SerializeField]
	private  string framePrefabName = string.Empty;

	/// <summary>
	/// 説明なし文言ラベル.
	/// </summary>
	[SerializeField]
	private UILabel unnecessaryWordsLabel = null;

	/// <summary>
	/// 生成した素材フレームリストの整列方向.
	/// </summary>
	[SerializeField]
	private ObjectAligner.Align align = ObjectAligner.Align.Center;

	/// <summary>
	/// 生成した素材フレームリストの整列間隔.
	/// </summary>
	[SerializeField]
	private float alignInterval = 0.0f;

	#endregion //SerializeField variable

	#region const define valiable
		
	/// <summary>素材用フレームプレハブの名前ディレクトリ.</summary>
	private const string FEAME_PREFAB_DIRECTORY = "prefabs/Layout/Enhance/";
		
	#endregion //const define valiable
	
	/// <summary>
	/// 生成した素材フレームを整列させるクラス.
	/// </summary>
	private ObjectAligner objectAligner;

	/// <summary>
	/// 生成した素材フレームリスト.
	/// </summary>
	private List<GameObject> frameMaterialObjectList = new List<GameObject>();

	/// <summary>
	/// 作成済みの素材フレームFrameEnhanceMaterial情報を読み出し設定する.
	/// 読み出されたフレームオブジェクトのインスタンシエイトは行わない.
	/// </summary>
	public List<FrameEnhanceMaterial.MaterialInformation> InformationList
	{
		get
		{
			// Returns null rather than an empty list when no frames exist.
			if (frameMaterialObjectList.Count <= 0)
				return null;

			// Collects each frame's stored information in list order. Counts changed on the labels
			// by UsedHasUpdate are not reflected here.
			return frameMaterialObjectList.Select(x => x.GetComponent<FrameEnhanceMaterial>().Information).ToList();
		}
	}

	/// <summary>
	/// ベースになるアトラス.
	/// </summary>
	public UIAtlas BaseAtlas
	{
		set;
		get;
	}

	/// <summary>
	/// 素材文言(説明なし文言と入れ替わり).
	/// 使用しない場合はnullを設定する.
	/// </summary>
	public string ExplainWords
	{
		set;
		private get;
	}

	/// <summary>
	/// 素材名テクスチャシーンコンテナ.
	/// </summary>
	public AssetBundleTemporaryContainer MaterialTextureContainer
	{
		private get;
		set;
	}

	/// <summary>
	/// 起動時一度だけ呼ばれる.
	/// </summary>
	private void Awake() 
	{
		// Added at runtime, so the aligner exists before any CreateMaterialFrames call made after
		// Awake.
		objectAligner = gameObject.AddComponent<ObjectAligner>();
	}

	/// <summary>
	/// 素材数分のフレームプレハブを生成する.
	/// </summary>
	/// <param name="i_materialInformations">マテリアル情報の生成したいフレーム数分のリスト</param>
	public void CreateMaterialFrames(List<FrameEnhanceMaterial.MaterialInformation> i_materialInformations)
	{
		// Uses the stored alignment and spacing, which the most recent full call may have
		// replaced.
		CreateMaterialFrames(i_materialInformations, align, alignInterval);
	}

	/// <summary>
	/// 素材数分のフレームプレハブを生成する.
	/// </summary>
	/// <param name="i_materialInformations">マテリアル情報の生成したいフレーム数分のリスト</param>
	/// <param name="i_align">フレームの並ぶ順番</param>
	public void CreateMaterialFrames(List<FrameEnhanceMaterial.MaterialInformation> i_materialInformations, ObjectAligner.Align i_align)
	{
		CreateMaterialFrames(i_materialInformations, i_align, alignInterval);
	}
	
	/// <summary>
	/// 素材数分のフレームプレハブを生成する.
	/// </summary>
	/// <param name="i_materialInformations">マテリアル情報の生成したいフレーム数分のリスト</param>
	/// <param name="i_alignInterval">フレーム同士の間隔.</param>
	public void CreateMaterialFrames(List<FrameEnhanceMaterial.MaterialInformation> i_materialInformations, float i_alignInterval)
	{
		CreateMaterialFrames(i_materialInformations, align, i_alignInterval);
	}

	/// <summary>
	/// 素材数分のフレームプレハブを生成する.
	/// 素材フレーム数が0の時は説明なし文言を表示させる.
	/// </summary>
	/// <param name="i_materialInformations">マテリアル情報の生成したいフレーム数分のリスト</param>
	/// <param name="i_align">フレームの並ぶ順番</param>
	/// <param name="i_alignInterval">フレーム同士の間隔.</param>
	public void CreateMaterialFrames(List<FrameEnhanceMaterial.MaterialInformation> i_materialInformations, ObjectAligner.Align i_align, float i_alignInterval)
	{
		// Visibility is set first on the frames that already exist. Frames instantiated below take
		// the prefab's active state.
		if (i_materialInformations == null || i_materialInformations.Count <= 0)
		{
			DisplayUnnecessaryWords();
			frameMaterialObjectList.ForEach(x => x.gameObject.SetActive(false));
		}
		else
		{
			ActivateUnnecessaryWordsLabel(false);
			frameMaterialObjectList.ForEach(x => x.gameObject.SetActive(true));
		}

		// A null list is treated as empty, so the surplus loop below destroys every frame.
		if (i_materialInformations == null)
			i_materialInformations = new List<FrameEnhanceMaterial.MaterialInformation>();

		// 足りない数だけ生成する
		int addFrameCount = i_materialInformations.Count - frameMaterialObjectList.Count;
		// Example: 5 items and 3 frames gives 2 new frames, then all 5 are filled. 2 items and 3
		// frames fills 2 and destroys the third.
		if (addFrameCount > 0)
		{
			// プレハブ読み込み
			var prefab = Resources.Load(FEAME_PREFAB_DIRECTORY + framePrefabName);
			// Without the prefab the method returns here. Existing frames are then left unfilled
			// and unaligned, and the stored alignment is unchanged.
			if (prefab == null)
				return;

			for(int i = 0; i < addFrameCount; i++)
			{
				var go = Instantiate(prefab) as GameObject;
				go.transform.SetParent(transform);
				go.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
				go.transform.localScale = Vector3.one;
				
				// When an ancestor already has a UIPanel, the new frame's own UIPanel is
				// destroyed, leaving only the enclosing one.
				var panel = UtilityFunction.findInParents<UIPanel>(transform);
				if (panel != null)
				{
					Destroy(go.GetComponent<UIPanel>());
				}

				// テクスチャシーンコンテナ値コピー
				FrameEnhanceMaterial enhanceMaterial = go.GetComponent<FrameEnhanceMaterial>();
				// The container is copied only when a frame is created. Frames made before
				// MaterialTextureContainer changes keep the old value.
				if(enhanceMaterial != null)
					enhanceMaterial.MaterialTextureContainer = MaterialTextureContainer;

				// リストに格納
				frameMaterialObjectList.Add(go);
			}

			// インスタンシオが終わったオブジェクト群に値配置
			for(int i = 0; i < frameMaterialObjectList.Count; i++)
			{
				// Refills every frame, old and new, since frames and items now match one to one.
				SetFrameMaterialInformation(frameMaterialObjectList[i], i_materialInformations[i]);
			}
		}
		else
		{
			// 足りてるからそのまま書き込んでいく
			for (int i = 0; i < i_materialInformations.Count; i++)
			{
				SetFrameMaterialInformation(frameMaterialObjectList[i], i_materialInformations[i]);
			}

			// 余りは削除する
			for (int i = frameMaterialObjectList.Count - 1; i >= i_materialInformations.Count; i--)
			{
				// Removal runs from the end of the list, so RemoveAt shifts no index still to be
				// visited.
				Destroy(frameMaterialObjectList[i]);
				frameMaterialObjectList.RemoveAt(i);
			}
		}

		// The chosen alignment and spacing become the defaults for the shorter overloads and for
		// the collider width in CreateExplainButton.
		this.align = i_align;
		this.alignInterval = i_alignInterval;
		objectAligner.Apply(frameMaterialObjectList, align, alignInterval);
	}

	/// <summary>
	/// 説明なし文言と入れ替わる説明テキストボタンのコライダーおよびイベント設定.
	/// </summary>
	/// <param name="i_explainMessage">説明文言</param>
	public void CreateExplainButton(string i_explainMessage)
	{
		// 必要なObjectがあるかを確認
		List<Transform> trs = frameMaterialObjectList.Select(x => x.transform.Find("Background")).Where(x => x != null).ToList();
		// Frames without a Background child are ignored. If no frame has one, no button is made.
		if (trs.Count <= 0)
			return;

		// ボタン生成
		BoxCollider boxCollider = base.gameObject.GetComponent<BoxCollider>();
		if (boxCollider == null)
		{
			boxCollider = base.gameObject.AddComponent<BoxCollider>();
		}
		// Re-enabled because DisplayUnnecessaryWords disables this collider.
		boxCollider.enabled = true;

		// フレームスケールからボタンスケールを生成
		float xScale = trs.Sum(x => x.localScale.x);
		// Width sums the backgrounds' x scales and height takes the tallest y scale.
		float yScale = trs.Max(x => x.localScale.y);
		float intervalAddition = 0;
		if (trs.Count >= 2)
			intervalAddition = (alignInterval - (xScale / trs.Count)) * (trs.Count - 1);
		// The interval term swaps each gap's average width for the align interval. Example: 3
		// backgrounds of 100 and interval 120 give x 300 plus (120 - 100) * 2 = 40, so the width
		// is 340. With one background no term is added.
		boxCollider.size = new Vector3(xScale + intervalAddition, yScale, 0f);

		UIButtonMessage buttonMessage = gameObject.GetComponent<UIButtonMessage>();
		if (buttonMessage == null)
		{
			buttonMessage = gameObject.AddComponent<UIButtonMessage>();
		}
		buttonMessage.target = base.gameObject;
		// UIButtonMessage calls OnPushExplainButton by name on this object when pressed.
		buttonMessage.functionName = "OnPushExplainButton";

		ExplainWords = i_explainMessage;
	}

	/// <summary>
	/// 説明テキストボタンが押された時のイベントをハンドルするハンドラ.
	/// </summary>
	public void OnPushExplainButton()
	{
		// Opens an OK-style dialog with the text stored by CreateExplainButton, then sets its y
		// position to 0.
		GameObject obj = Dialog.start(this.gameObject, -200.0f, Dialog.STYLE.OK, ExplainWords, string.Empty, null);
		obj.transform.SetPositionY(0);
	}

	/// <summary>
	/// 説明なし文言を表示する.
	/// </summary>
	public void DisplayUnnecessaryWords()
	{
		// マテリアルフレーム表示をOFF
		foreach (GameObject frameMaterialObject in frameMaterialObjectList)
		{
			// Hides the frames without destroying them, so a later non-empty call can reuse them.
			frameMaterialObject.SetActive(false);
		}

		// 説明なし文言を表示
		ActivateUnnecessaryWordsLabel(true);

		// 説明のマークをクリックしても何のアクションも起こさないよう
		// テキストボタンのBoxColliderを外す
		{
			BoxCollider boxCollider = base.gameObject.GetComponent<BoxCollider>();
			if (boxCollider != null)
				boxCollider.enabled = false;
		}
	}

	/// <summary>
	/// 説明なし文言ラベルの表示非表示.
	/// </summary>
	/// <param name="i_avtivate">
	/// 表示の場合はtrue.</param>
	private void ActivateUnnecessaryWordsLabel(bool i_avtivate)
	{
		if(unnecessaryWordsLabel != null)
			unnecessaryWordsLabel.gameObject.SetActive(i_avtivate);
	}

	/// <summary>
	/// 素材フレームに素材情報を入力する.
	/// </summary>
	/// <returns><c>true</c>, if frame material information was set, <c>false</c> otherwise.</returns>
	/// <param name="i_frameMaterialObject">フレーム.</param>
	/// <param name="i_information">情報</param>
	private bool SetFrameMaterialInformation(GameObject i_frameMaterialObject, FrameEnhanceMaterial.MaterialInformation i_information)
	{
		FrameEnhanceMaterial frame = i_frameMaterialObject.GetComponent<FrameEnhanceMaterial>();
		// Returns false when the object has no FrameEnhanceMaterial. Callers in this class ignore
		// the result.
		if (frame == null)
			return false;

		frame.SetMaterial(i_information, BaseAtlas);

		return true;
	}

	/// <summary>
	/// 生成した素材フレームの素材数に不備が無いかを確認する.
	/// </summary>
	/// <returns>全部の素材フレームで素材が足りていてtrue.</returns>
	public bool CanUseMaterials()
	{
		foreach (GameObject frameObject in frameMaterialObjectList)
		{
			FrameEnhanceMaterial material = frameObject.GetComponent<FrameEnhanceMaterial>();
			// Stops at the first frame whose owned count is below its use count. With no frames
			// the result is true.
			if ( ! material.CanUseMaterial())
				return false;
		}

		return true;
	} 

	/// <summary>
	/// 生成した素材フレームリストの持っている素材数を更新する.
	/// </summary>
	public void UsedHasUpdates()
	{
		foreach (GameObject frameObject in frameMaterialObjectList)
		{
			FrameEnhanceMaterial material = frameObject.GetComponent<FrameEnhanceMaterial>();
			// Each frame subtracts only when it has enough, so frames short of material keep their
			// shown count.
			material.UsedHasUpdate();
		}
	}
}
