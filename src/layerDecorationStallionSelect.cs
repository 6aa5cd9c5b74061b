/*
 * Shows the stallions that can take a medal decoration and moves the chosen one on to a
 * confirmation step. A list request is sent with the saved sort settings. Its response rebuilds
 * the scroll view and is kept in a field. The material-frame step and the select button both read
 * that field, so they rely on the list response having arrived first. Selecting a horse copies its
 * ability list and max-enhanced flag into the scene's shared data, then sends a confirm request.
 * That response stores the resulting horse data and caution text and switches the scene to the
 * confirm layer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 勲章装飾　かけあわせ選択レイヤー
/// </summary>
public class layerDecorationStallionSelect : layerEnhanceStallionSelect
{
		[SerializeField]
		private UILayoutFaceCommentWindow faceCommentWindow;
	
		/// <summary>
		/// 吹き出しウィンドウの表示フラグを設定します
		/// </summary>
		public bool ActivateFaceCommentWindow {
			set {
				// Setting the flag does nothing when no window is assigned in the inspector.
				if (faceCommentWindow == null) {
					return;
				}
				faceCommentWindow.gameObject.SetActive (value);
			}
		}

		[SerializeField]
		FrameText nothingDecorationStallionFrameText;
	
		/// <summary>
		/// Holds the latest list response; the atlas handler and the select button look up horses
		/// and materials in it.
		/// </summary>
		HttpConnectionDecorationSelect connection;

		List<HorseStatusVisualizer.StatusData> decorationHorseStatusList;

		/// <summary>
		/// 選択リスト初期データ取得処理
		/// </summary>
		/// <param name="i_connection">送信に使用したインスタンス</param>
		protected override void ConnectionStartGetLayerInformation (HttpConnectionScriptBase i_connection)
		{
				// The caller must pass an HttpConnectionDecorationSelect, or this cast throws
				// InvalidCastException.
				HttpConnectionDecorationSelect connectionDecorationSelect = (HttpConnectionDecorationSelect)i_connection;
				base.ConnectionStartGetLayerInformation (connectionDecorationSelect);
		
				// The sort settings are read from player prefs under the DECORATION category key.
				HorseSortBox.HorseSortBoxPrefsParams prefsParams
						= new HorseSortBox.HorseSortBoxPrefsParams (PLAYER_PREFS_CATEGORY_KEY);

				sendParameter.sortParams = prefsParams;
				connectionDecorationSelect.initSendData (sendParameter);

				HttpConnection.CallBack callBack
						= new HttpConnection.CallBack (OnReceiveGetLayerInformation);

				LayerConnection.ConnectionStart (connectionDecorationSelect, callBack);
		}

		/// <summary>
		/// 選択リスト初期情報取得通信終了時の処理
		/// </summary>
		/// <param name="i_connection">通信に使用したインスタンス</param>
		protected override void OnReceiveGetLayerInformation (HttpConnectionScriptBase i_connection)
		{
				base.OnReceiveGetLayerInformation (i_connection);

				connection = (HttpConnectionDecorationSelect)i_connection;

				// Old items are cleared first so that a reload or page change does not add frames
				// a second time.
				uiScrollView.RemoveAllItems (false, true);

				// If the list is empty but no empty-message text is assigned, this falls to the
				// else branch, whose loop then runs zero times.
				if (connection.HorsesJson.Count <= 0 && nothingDecorationStallionFrameText != null) {
						nothingDecorationStallionFrameText.gameObject.SetActive (true);
						uiScrollView.AddItem (nothingDecorationStallionFrameText.gameObject, true);
				} else {
						if (nothingDecorationStallionFrameText != null) {
								nothingDecorationStallionFrameText.gameObject.SetActive (false);
						}

						for (int index = 0; index < connection.HorsesJson.list.Count; index++) {
								JSONObject horseJson = connection.HorsesJson [index];
				
								// Frames are reused by position, so stallionFrameObjects must hold
								// at least as many objects as the response has horses.
								GameObject stallionFrameObject = stallionFrameObjects [index];
								FrameEnhanceStallion frame = stallionFrameObject.GetComponent<FrameEnhanceStallion> ();

								HorseStatusVisualizer visualizer = stallionFrameObject.GetComponent<HorseStatusVisualizer> ();
								if (visualizer != null) {
										visualizer.Apply (ref horseJson);
								}

								uiScrollView.AddItem (stallionFrameObject, true);

								// Any nonzero finish_flag marks the frame max-enhanced, with 0 as
								// the fallback value; for example "1" gives true and "0" gives
								// false.
								frame.IsMaxEnhanced 
									= (JsonUtility.getByJsonToStringWithParseInteger (horseJson, "finish_flag", 0) == 0 ? false : true);
						}
				}
		
				// The atlas load starts only after the frames are filled, because its handler
				// builds material frames on them.
				LoadMaterialBaseAtlas ();

				// The gacha link button is always added after the horse frames or the empty
				// message.
				uiScrollView.AddItem (gachaLinkButtonFrame.gameObject, true);
	
				// The pager is given the total horse count, not just this page's count, and
				// IsPageReset is cleared so later refreshes keep the current page.
				pager.Refresh (connection.TotalHorseCount, IsPageReset);

				IsPageReset = false;
		}

		/// <summary>
		/// 素材基礎アトラスの読み込み完了時の処理
		/// </summary>
		/// <param name="i_baseAtlas">読み込んだアトラス</param>
		protected override void OnFinishedLoadMaterialBaseAtlas (UIAtlas i_baseAtlas)
		{
				base.OnFinishedLoadMaterialBaseAtlas (i_baseAtlas);

				// Every frame object is visited; frames with no FrameEnhanceStallion or no
				// material list for their index are skipped.
				for (int stallionIndex = 0; stallionIndex < stallionFrameObjects.Count; stallionIndex++) {
						FrameEnhanceStallion frame 
							= stallionFrameObjects [stallionIndex].GetComponent<FrameEnhanceStallion> ();

						if (frame == null) {
								continue;
						}

						List<FrameEnhanceMaterial.MaterialInformation> information 
							= connection.CreateMaterialInformationListByIndex (stallionIndex);

						if (information == null) {
								continue;
						}

						// The atlas must be set before the material frames are created from it.
						frame.EnhanceMaterialManager.BaseAtlas = i_baseAtlas;
						frame.EnhanceMaterialManager.CreateMaterialFrames (information);
				}
		}

		/// <summary>
		/// 選択フレーム内選択ボタン押下時の処理
		/// </summary>
		/// <param name="i_target">押下対象のオブジェクト</param>
		protected override void OnPushFrameSelectButton (GameObject i_target)
		{
				base.OnPushFrameSelectButton (i_target);

				FrameEnhanceStallion frame 
						= UtilityFunction.findInParents<FrameEnhanceStallion> (i_target.transform);

				if (frame == null) {
						return;
				}

				// The horse is found by the ID shown in the frame; if it is missing, only a log
				// line is written and no confirm request is sent.
				JSONObject horseJson = connection.FindHorseJsonData (frame.StatusVisualizer.Status.horseId);

				if (horseJson == null) {
						Debug.Log ("layerDecorationStallionSelect OnPushFrameSelectButton : not found data.");
						return;
				}

				// dependentScene must be a SceneStallionDecoration, or the null from this cast
				// throws on the next line.
				SceneStallionDecoration sceneDecoration
					= dependentScene as SceneStallionDecoration;

				// Shared data is filled before the confirm request so that the confirm layer finds
				// it in place.
				sceneDecoration.DecorationShareData.stallionHasAbitilyInformationList
						= AbilityVisualizer.CreateAbilityInformationListByJson (horseJson);

				sceneDecoration.DecorationShareData.isMaxAwakeningEnhancedMaxOnSelectedStallion
				= frame.IsMaxEnhanced;

				ConnectionStartGetConfirmInformation (frame.StatusVisualizer.Status.horseId);
		
		}

		/// <summary>
		/// 選択フレーム内での勲章装飾不許可処理
		/// </summary>
		/// <param name="i_target">対象オブジェクト</param>
		protected override void OnPushFrameDisAllowButton (GameObject i_target)
		{
				// The dialog tells the player that medal awakening is not possible because the
				// awakening level is not at its maximum.
				SoundManager.playSe (SoundManager.SE.OK);

				Dialog.start (gameObject
								,-200.0f
								,Dialog.STYLE.OK
								,"覚醒Lv.が最大でないため\n勲章覚醒できません。");
		}

		/// <summary>
		/// 勲章装飾かけあわせ確定情報取得通信を開始します
		/// </summary>
		/// <param name="i_horseId">
		/// 対象の馬ID
		/// </param>
		void ConnectionStartGetConfirmInformation (int i_horseId)
		{
				// This local hides the field, so the list response stored there is left as it is.
				HttpConnectionDecorationConfirm connection = new HttpConnectionDecorationConfirm ();

				connection.initSendData (i_horseId);

				HttpConnection.CallBack callBack
						= new HttpConnection.CallBack (OnReceiveGetConfirmInformation);

				LayerConnection.ConnectionStart (connection, callBack);
		}

		/// <summary>
		/// 勲章装飾かけあわせ確定情報取得通信終了時の処理
		/// </summary>
		/// <param name="i_connection">
		/// 通信に使用したインスタンス
		/// </param>
		void OnReceiveGetConfirmInformation (HttpConnectionScriptBase i_connection)
		{
				HttpConnectionDecorationConfirm connectionDecorationConfirm
					= (HttpConnectionDecorationConfirm)i_connection;

				SceneStallionDecoration sceneDecoration = dependentScene as SceneStallionDecoration;

				sceneDecoration.DecorationShareData.afterHorseData
						= connectionDecorationConfirm.FindHorseJsonData (connectionDecorationConfirm.HorseId);

				sceneDecoration.DecorationShareData.decideCautionStr
						= connectionDecorationConfirm.DecideCautionStr;

				// The layer switches only after both shared values are stored.
				sceneDecoration.SwitchToDecorationConfirmLayer ();
		}

		/// <summary>
		/// ソートボタン押下時の処理
		/// </summary>
		/// <param name="i_target">対象オブジェクト</param>
		protected override void OnPushSortButton (GameObject i_target, int i_index)
		{
				// The OK handler is passed by its method name, which is taken from a delegate, so
				// renaming the method keeps the string in step.
				HorseSortBox.start(gameObject
								  ,-200f
								  ,"prefabs/Layout/Enhance/HorseDecorationSortBox"
								  ,new System.Action<HorseSortBox.BUTTON>(OnPushButtonSortBoxOk).Method.Name);
		}

		/// <summary>
		/// 馬ソートボックスでＯＫボタンが押下された時の処理
		/// </summary>
		/// <param name="i_buttonType">押下されたボタンタイプ</param>
		protected virtual void OnPushButtonSortBoxOk(HorseSortBox.BUTTON i_buttonType)
		{
				// NG closes the box without a reload; any other button reloads through
				// ReconnectionStart(true).
				if (i_buttonType == HorseSortBox.BUTTON.NG)
				{
				return;
				}
		
				ReconnectionStart(true);
		}
	
		private static string PLAYER_PREFS_CATEGORY_KEY = "DECORATION";
}
