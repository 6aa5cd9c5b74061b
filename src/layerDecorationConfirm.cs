/*
 * Confirms and plays a medal awakening on a stallion. It shows the before and after states in two
 * tabs over the scroll view inherited from layerEnhanceConfirm. Start queues two equal sets of
 * ability frames and hooks the tab buttons. onFocus fills both sets from the scene's
 * DecorationShareData, sizes both stallion frames to the longer ability list and selects the after
 * tab. After a successful execute request, an LWF effect plays and a touch sign waits for a tap. A
 * coroutine then fades the screen, locks the after tab, swaps the decide buttons and re-enables
 * the scene's back and close buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

//勲章覚醒確認画面
public class layerDecorationConfirm : layerEnhanceConfirm
{
	#region フレーム制御
	/// <summary>フレーム生成素材情報の構造体</summary>
	[Serializable]
	public class AbilityFrameInformation
	{
		/// <summary>フレームプレハブパス</summary>
		public string framePrefabName = "FrameAbility";

		/// <summary>個数</summary>
		public int instanceCount      = 4;

		/// <summary>フレームプレハブパス</summary>
		public string FramePrefabPath
		{
			// Joins the folder constant and the prefab name, so with the defaults the path is
			// prefabs/Layout/Ability/FrameAbility.
			get { return (FEAMEABILITY_PREFAB_DIRECTORY + framePrefabName); }
		}
	}
	/// <summary>フレーム生成素材情報</summary>
	[SerializeField]
	private AbilityFrameInformation abilityFrameInformation = new AbilityFrameInformation();
	#endregion フレーム制御

	#region エフェクト関係
	/// <summary>エフェクトのファイル名</summary>
	[SerializeField]
	string enhanceEffectLWFName    = string.Empty;

	/// <summary>フェードにかける時間</summary>
	const float EFFECT_FADE_TIME = 0.4f;
	#endregion エフェクト関係

	/// <summary>覚醒項目移動距離</summary>
	const float TOP_DISTANCE            = 90f;

	/// <summary>馬フレームの高さ</summary>
	const float STALLION_FRAME_HEIGHT   = 195f;

	/// <summary>馬限界突破フレームプレハブ格納フォルダ</summary>
	private const string FEAMEABILITY_PREFAB_DIRECTORY = "prefabs/Layout/Ability/";

	/// <summary>覚醒エフェクトのLWFのパス</summary>
	const string LWF_ROOT_PATH_AWAKENING_EFFECT = "effects/";

	/// <summary>生成数のデフォルト値</summary>
	private const int DEFAULT_FRAME_INSTANCE_COUNT = 4;

	/// <summary>タブ制御スクリプト</summary>
	[SerializeField]
	private UITab uiTabScript;

	/// <summary>お気に入り馬(強化)</summary>
	[SerializeField]
	private FrameEnhanceStallion frameEnhanceStallionAfter;

	/// <summary>フェード演出</summary>
	[SerializeField]
	private ImageFadeEffect imageFadeEffect;


	/// <summary>AFTERの能力フレームリスト</summary>
	List<FrameAbility> abillityFrameAfterList = new List<FrameAbility>();

	/// <summary>AFTERの能力リスト</summary>
	List<AbilityVisualizer.AbilityInformation> afterStallionHasAbitilyInformationList;

	/// <summary>決定確認時の備考文</summary>
	string decideCautionStr   = string.Empty;

	/// <summary>覚醒済みフラグ</summary>
	bool decorationFinishFlag = false;

	/// <summary>エフェクトのLWFアニメーションオブジェクト</summary>
	LWFAnimation lwfEnhanceAnimation;

	/// <summary>覚醒実施時のコネクション</summary>
	HttpConnectionDecorationExecute  enhanceExecuteConnection;

	/// <summary>確認ダイアログ時の文言</summary>
    protected override string ConfirmDialogMessage
	{
		// decideCautionStr is set in onFocus, so this text carries the caution only after the
		// layer has been focused.
		get { return ("素材を消費して" +
					  "\n「" + EnhanceHorseName + "」" +
					  "\nを勲章覚醒しますか？" +
					  "\n" + decideCautionStr); }
	}

	/// <summary>素材不足時のダイアログメッセージ</summary>
	protected override string ShortageMaterialsDialogMessage
	{ get { return ("素材が足りないため" +
					"\n勲章覚醒ができません。"); } }

	/// <summary>
	/// A fixed top offset, independent of content, handed to SetViewArea in Start.
	/// </summary>
	protected override float CalculateScrollViewTop()
	{
		return 310f;
	}

	/// <summary>
	/// Both AddPrefabItems calls request the same prefab; only the handler differs, and the handler
	/// decides whether each created frame joins the before list or the after list.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();

		//ScrollViewがアイテムを認識できる範囲を設定						
		uiScrollView.SetViewArea(CalculateScrollViewTop());

		//フレーム生成要求イベントをくわえる(before)
		AddPrefabItems(abilityFrameInformation.FramePrefabPath, abilityFrameInformation.instanceCount, OnAddedAbilityFramePrefab);
		//フレーム生成要求イベントをくわえる(after)
		AddPrefabItems(abilityFrameInformation.FramePrefabPath, abilityFrameInformation.instanceCount, OnAddedAbilityFrameAfterPrefab);

		//タブ押下通知
		uiTabScript.OnPushTabButtonEvent += OnPushTabButton;
	}

	/// <summary>
	/// A created object without a FrameAbility is ignored. Otherwise its background is hidden and
	/// it joins abillityFrameList, the set joined under the current stallion frame.
	/// </summary>
	private void OnAddedAbilityFramePrefab(GameObject i_target)
	{
		FrameAbility frameAbility = i_target.GetComponent<FrameAbility>();
		if (frameAbility == null)
		{
			return;
		}
		frameAbility.ActivateFrameBackgroundView(false);
		abillityFrameList.Add(frameAbility);
	}

	/// <summary>
	/// Mirrors OnAddedAbilityFramePrefab but fills abillityFrameAfterList, the set joined under the
	/// after stallion frame.
	/// </summary>
	private void OnAddedAbilityFrameAfterPrefab(GameObject i_target)
	{
		FrameAbility frameAbility = i_target.GetComponent<FrameAbility>();
		if (frameAbility == null)
		{
			return;
		}
		frameAbility.ActivateFrameBackgroundView(false);
		abillityFrameAfterList.Add(frameAbility);
	}

	//----------------------------------------------
    //Focus
    //----------------------------------------------
    public override void onFocus()
    {
		// Each focus clears the finished flag, unlocks the tabs and empties the scroll view, so a
		// new awakening starts from the pre-awakening layout.
		base.onFocus();

		//表示物の初期化
		decorationFinishFlag = false;
		uiTabScript.ButtonPushLock = false;
		uiScrollView.RemoveAllItems(false, true);
		uiTabScript.ResetToButtonRelease();
		SceneStallionDecoration scene    = dependentScene as SceneStallionDecoration;

		HorseStatusVisualizer beforeHorseStatus = frameEnhanceStallion.StatusVisualizer;
		HorseStatusVisualizer afterHorseStatus = frameEnhanceStallionAfter.StatusVisualizer;
		SceneStallionEnhanceBase.EnhanceLayerShareData enhanceShareData    = scene.EnhanceShareData;
		SceneStallionDecoration.DecorationLayerShareData decorationShareData = scene.DecorationShareData;

		// OnPushDecideButtonTypeDecide reads this flag: a stallion that is not at maximum
		// awakening level gets a dialog instead of the confirm flow.
		frameEnhanceStallion.IsMaxEnhanced = decorationShareData.isMaxAwakeningEnhancedMaxOnSelectedStallion;

		//メインビューリスト更新
		{
			//After
			{
				// Converts the after-awakening horse data from the share data into status values.
				// Only the after frame's status is applied here.
				HorseStatusVisualizer.StatusData afterStatusData  = afterHorseStatus.ConvertJsonToStatusData( ref decorationShareData.afterHorseData );
				//ステータス反映
				afterHorseStatus.Apply( afterStatusData );
				frameEnhanceStallionAfter.InfoButtonUrl = "horse/decorationCard";
			}
			//能力フレーム
			{
				//フレームリストと
				//決定確認時の備考文をセットする
				afterStallionHasAbitilyInformationList = AbilityVisualizer.CreateAbilityInformationListByJson(decorationShareData.afterHorseData);
				decideCautionStr = decorationShareData.decideCautionStr;

                // Each frame list is filled from its own source: the before list from the scene's
                // stallion ability list, the after list from the one just built from
                // afterHorseData.
                FrameAbility.ApplyToList(ref abillityFrameList, ref scene.DecorationShareData.stallionHasAbitilyInformationList);
                FrameAbility.ApplyToList(ref abillityFrameAfterList, ref afterStallionHasAbitilyInformationList);

				//結合
				FrameAbility.JointAbilityFrames(frameEnhanceStallion.gameObject, abillityFrameList, new Vector3(0f, -190, 0.0f));
				// Both sets hang below their stallion frame at the same -190 offset, so switching
				// tabs keeps the abilities in the same place.
				FrameAbility.JointAbilityFrames(frameEnhanceStallionAfter.gameObject, abillityFrameAfterList, new Vector3(0f, -190.0f, 0.0f));

				List<UIScrollItem> harfList = null;
				// The list with more frames is measured, and the after list is measured on a tie.
				// For example, 3 before frames and 4 after frames means both stallion frames are
				// sized for the 4 after frames.
				if (abillityFrameList.Count <= abillityFrameAfterList.Count) {
					harfList = abillityFrameAfterList.ConvertAll<UIScrollItem>(x => { return x; });
				} else {
					harfList = abillityFrameList.ConvertAll<UIScrollItem>(x => { return x; });
				}

				// With abilityHeight h, each background becomes 195 + h tall and its separator
				// sits at -(195 + h) + 3. For h = 300 that gives a height of 495 and a separator
				// at -492.
				float abilityHeight = UI2DLayoutItem.CalculateTotalItemHeight(harfList);
				//馬フレームの幅を広げる
				frameEnhanceStallion.SetBackgroundHeight(STALLION_FRAME_HEIGHT + abilityHeight);
				//分離線の位置を下げる
				frameEnhanceStallion.SetSepareterLocalPositionY(-1.0f * (STALLION_FRAME_HEIGHT + abilityHeight) + 3.0f);

				//馬フレームの幅を広げる
				frameEnhanceStallionAfter.SetBackgroundHeight(STALLION_FRAME_HEIGHT + abilityHeight);
				//分離線の位置を下げる
				frameEnhanceStallionAfter.SetSepareterLocalPositionY(-1.0f * (STALLION_FRAME_HEIGHT + abilityHeight) + 3.0f);
			}
		}

		//確認メインボタンOFF
		frameDecideButton.ActivateButtonOnly(0);

		//覚醒情報はAFTERを表示しておく
        uiTabScript.Push(1);
    }

	/// <summary>
	/// Destroys any earlier effect first, so a repeated play does not leave the previous LWF object
	/// behind.
	/// </summary>
	private void PlayEnhanceEffect()
	{
		//既に表示中のエフェクトがあったら削除
		if (lwfEnhanceAnimation != null)
		{
			Destroy(lwfEnhanceAnimation.gameObject);
		}

		//エフェクト取得
		lwfEnhanceAnimation = LWFAnimation.Create( LWF_ROOT_PATH_AWAKENING_EFFECT + enhanceEffectLWFName, this.gameObject, true, new Vector3( 0f, 0f, -200f ) );
		// The load callback only swaps a texture and plays a sound. The end of the effect is
		// reported separately through OnArrivedTotalFramesEvent.
		lwfEnhanceAnimation.AddLoadCallback( OnLoadedEnhanceEffectLFW );

		//背景板情報取得
		GameObject instance                = Instantiate(Resources.Load("prefabs/Common/SceneSeparatorBoard")) as GameObject;
		// The board is parented to the effect, so destroying the effect object in
		// OnTouchedTouchSreenSign also removes the board.
		instance.transform.SetParent(lwfEnhanceAnimation.transform);
		instance.transform.localScale      = Vector3.one;
		instance.transform.localPosition   = new Vector3(0,0,10);

		//エフェクトが切れたらの通知
		lwfEnhanceAnimation.OnArrivedTotalFramesEvent += OnFinishedEnhanceLWFAnimation;
	}

	/// <summary>
	/// 強化エフェクトのlwfのロードが完了
	/// </summary>
	/// <param name="i_lwfObject">I_lwf object.</param>
	private void OnLoadedEnhanceEffectLFW(LWFObject i_lwfObject)
	{
		LWFAnimation lwfAnime = (LWFAnimation)i_lwfObject;

		UISprite hairSprite    = frameEnhanceStallion.StatusVisualizer.HairColorSprite;
		// Converts the current stallion's hair color sprite to a texture and puts it into the LWF
		// texture named decoration_11, so the effect shows this horse's coloring.
		lwfAnime.ChangeTexture (UtilityNGUI.ConvertUISpriteToTexture2d (hairSprite), "decoration_11");

		SoundManager.playSe (SoundManager.SE.JOCKEY_APPEAR, 1.0f);
	}

	protected override void ConnectionEnhanceExecute()
	{
		//コネクションセット
		HttpConnectionDecorationExecute connection    = new HttpConnectionDecorationExecute();
		// The request carries only the before stallion's horseId, and its reply is handled by
		// OnReceiveDecorationExecute.
		connection.initSendData(frameEnhanceStallion.StatusVisualizer.Status.horseId);
		//接続
		LayerConnection.ConnectionStart(connection, OnReceiveDecorationExecute);
	}

	private void OnReceiveDecorationExecute(HttpConnectionScriptBase i_connection)
	{	
		HttpConnectionDecorationExecute connection = (HttpConnectionDecorationExecute)i_connection;
		// The connection is stored even when it carries an error, because
		// OnPushDecideButtonTypeNext later reads its material list.
		enhanceExecuteConnection = connection;
		//エラーがあったら中止
		if (string.IsNullOrEmpty(connection.ErrorMessage))
		{		
			//シーンに戻ったときに照会を行うフラグを立てる
			SceneStallionDecoration scene = (SceneStallionDecoration)dependentScene;
			// Makes layerEnhanceStallionSelect.onFocus reload its page when the user returns,
			// because this stallion's data has changed.
			scene.EnhanceShareData.selectLayerRefreshRequestFlag = true;

			//戻るボタンと閉じるボタンの無効化
			scene.EnableBackAndCloseButton(false, true);
			//確定ボタンの無効化
			frameDecideButton.EnableAllButton(false);

			//素材使用フラグ更新
			enhanceMaterialManager.UsedHasUpdates();

			// Back, close and decide are disabled before the effect starts, so the user cannot
			// leave mid-effect. OnFinishedAbilityReleaseEffect re-enables back and close.
			PlayEnhanceEffect();
		}
	}

	/// <summary>
	/// 覚醒アニメを行うLWFアニメーションがセットした再生回数を超えた
	/// </summary>
	private void OnFinishedEnhanceLWFAnimation()
	{
		//エフェクト終了通知を解除
		lwfEnhanceAnimation.OnArrivedTotalFramesEvent -= OnFinishedEnhanceLWFAnimation;

		//画面タッチ検知エフェクト生成
		TouchScreenSign touchScreenSign = TouchScreenSign.Create(this.gameObject, -300);
		// The end handler was removed just above, so a replaying effect does not create a second
		// touch sign. A tap on the sign leads to OnTouchedTouchSreenSign.
		touchScreenSign.StartSign(1.0f, OnTouchedTouchSreenSign);
	}

	/// <summary>
	/// 画面タッチ検知時のコールバック
	/// </summary>
	private void OnTouchedTouchSreenSign()
	{
		//エフェクトを破棄
		Destroy(lwfEnhanceAnimation.gameObject);

		// The effect object, together with its separator board, is gone before the fade coroutine
		// starts by its string name.
		SoundManager.playSe (SoundManager.SE.SKILL_FOUND, 1.0f);

		//覚醒エフェクト開始
		StartCoroutine("DecorationReleaseEffectProcess");
	}

	/// <summary>
	/// 覚醒エフェクトの演出
	/// </summary>
	private IEnumerator DecorationReleaseEffectProcess()
	{
		//フェード演出がなかったら終了
		if (imageFadeEffect == null) {
			// Without a fade effect the coroutine ends here. The finished flag, tab lock, button
			// swap and the re-enabling of back and close then do not happen.
			yield break;
		}

		// Reuses an existing TimeKeeper when there is one, so repeated awakenings do not add more
		// components.
		TimeKeeper effectTimeKeeper = this.gameObject.GetComponent<TimeKeeper>();
		if (effectTimeKeeper == null) {
			effectTimeKeeper = this.gameObject.AddComponent<TimeKeeper>();
		}

		imageFadeEffect.Flip = false;
		// First fade: Flip is false and Range follows GetPeriod each frame until the 0.4-second
		// limit. Range is then pinned at 1.0 as the end value.
		effectTimeKeeper.MeasureStart(EFFECT_FADE_TIME);
		while (!effectTimeKeeper.IsTimeLimit()) {
			imageFadeEffect.Range = effectTimeKeeper.GetPeriod();
			yield return null;
		}

		imageFadeEffect.Range = 1.0f;

		// The state changes between the two fades, while Range is at 1.0. With the flag set,
		// OnPushTabButton leaves frameEnhanceRoot, the materials, out of the scroll list.
		decorationFinishFlag = true;

		//覚醒情報の表示はAFTERにする
		uiTabScript.Push(1);

		//ロックする
		uiTabScript.ButtonPushLock = true;

		//ボタン操作を「キャンセルと次へ」に変更する
		frameDecideButton.ActivateEnableButton (0, false, false);
		// Button 0 is hidden and disabled, while buttons 1 and 2 are shown and enabled as the
		// cancel and next pair.
		frameDecideButton.ActivateEnableButton (1, true, true);
		frameDecideButton.ActivateEnableButton (2, true, true);

		//光りからはじめる
		imageFadeEffect.Flip = true;
		effectTimeKeeper.MeasureStart(EFFECT_FADE_TIME);
		while (!effectTimeKeeper.IsTimeLimit()) {
			// The second fade mirrors the first: Range is 1 minus GetPeriod, clamped to 0..1, and
			// ends at exactly 0.
			imageFadeEffect.Range = Mathf.Clamp(1.0f - effectTimeKeeper.GetPeriod() , 0, 1.0f);
			yield return null;
		}
		imageFadeEffect.Range = 0f;

		//演出終了を通知
		OnFinishedAbilityReleaseEffect();
	}

	/// <summary>
	/// 覚醒エフェクトが終了したとき
	/// </summary>
	private void OnFinishedAbilityReleaseEffect()
	{
		//ボタン操作を解除
		SceneStallionDecoration scene           = (SceneStallionDecoration)dependentScene;
		// Undoes the back and close disabling done in OnReceiveDecorationExecute.
		scene.EnableBackAndCloseButton(true, true);
	}

	protected override void OnPushDecideButtonTypeNext()
	{
		base.OnPushDecideButtonTypeNext();

		//シーンの取得
		SceneStallionDecoration sceneScript = (SceneStallionDecoration)dependentScene;

		//レイヤー名取得
		string nextLayer = Path.GetFileName("layerEnhance/layerDecorationConfirm");
		// Path.GetFileName drops the folder, giving layerDecorationConfirm. "(Clone)" is appended
		// to match the name Unity gives instantiated objects.
		sceneScript.AdvanceLayer(nextLayer + "(Clone)", false, false);

		//メニューで使用した強化素材リストが編集された場合情報を更新
		sceneScript.EnhanceShareData.enhanceMaterialData.informationList = enhanceExecuteConnection.CreateMaterialInformationListByHorseId(frameEnhanceStallion.StatusVisualizer.Status.horseId);
	}

	/// <summary>
	/// タブボタン押下通知
	/// </summary>
	/// <param name="i_buttonIndex">I_button index.</param>
	/// <param name="i_buttonObject">I_button object.</param>
	private void OnPushTabButton(int i_buttonIndex, GameObject i_buttonObject)
	{
		//一旦ソレぞれのオブジェクトを消す

		//リストから削除
		uiScrollView.RemoveItem(frameEnhanceStallion.gameObject);
		// All four items are removed and then re-added in a fixed order: stallion frame,
		// materials, decide button. The scroll order is therefore the same for either tab.
		uiScrollView.RemoveItem(frameEnhanceStallionAfter.gameObject);
		uiScrollView.RemoveItem(frameEnhanceRoot);
		uiScrollView.RemoveItem(frameDecideButton.gameObject);

		//押されたボタンのほうをAddする
		if (i_buttonIndex == 0) {
			// Index 0 shows the before frame, and any other index shows the after frame.
			uiScrollView.AddItem(this.frameEnhanceStallion.gameObject);
		} else {
			uiScrollView.AddItem(this.frameEnhanceStallionAfter.gameObject);
		}

		//覚醒素材ルートオブジェクトをアドする
		//覚醒済みなら覚醒素材は表示しない
		if ( !decorationFinishFlag ) {
			uiScrollView.AddItem(frameEnhanceRoot);
		}
		uiScrollView.AddItem(frameDecideButton.gameObject);
	}

	protected override void OnPushDecideButtonTypeDecide()
	{

		// Below maximum awakening level, an OK dialog is shown with a sound and the base confirm
		// flow is skipped.
		if(!frameEnhanceStallion.IsMaxEnhanced)
		{
			SoundManager.playSe(SoundManager.SE.OK, 1.0f);
			Dialog.start(this.gameObject,-200,Dialog.STYLE.OK,"覚醒Lv.が最大でないため\n勲章覚醒できません。",string.Empty,null);
			return;
		}

		base.OnPushDecideButtonTypeDecide();
	}
}
