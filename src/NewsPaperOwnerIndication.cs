/*
 * Shows the player's own horse in the newspaper, with a running-style picker and a paddock button.
 * Awake wires the button to OnPushPaddockButton and fills the popup with every running style name.
 * Apply then stores the horse, fills the labels, starts an asynchronous load of the jockey face
 * and selects the current style. When the player picks another style, the jockey comment is
 * updated. Outside step tutorials, the stored horse data is also changed and
 * OnRunningStyleChangedEvent subscribers receive the new style and speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新聞での馬主表示クラス.
/// </summary>
public class NewsPaperOwnerIndication : UIScrollItem {

	/// <summary>
	/// 枠画像スプライト.
	/// </summary>
	[SerializeField]
	private UISprite numberSprite;

	/// <summary>
	/// 馬名ラベル.
	/// </summary>
	[SerializeField]
	private UILabel horseNameLabel;

	/// <summary>
	/// 馬の年齢と性別.
	/// </summary>
	[SerializeField]
	private UILabel horseAgeLabel;

	/// <summary>
	/// 人気表示ラベル.
	/// </summary>
	[SerializeField]
	private UILabel oddsLabel;

	/// <summary>
	/// 騎手顔テクスチャ.
	/// </summary>
	[SerializeField]
	private UITexture jockeyFaceTexture;

	/// <summary>
	/// 騎手コメントラベル.
	/// </summary>
	[SerializeField]
	private UILabel jockeyCommentLabel;

	/// <summary>
	/// 騎手名ラベル.
	/// </summary>
	[SerializeField]
	private UILabel jockeyNameLabel;

	/// <summary>
	/// 騎手スキルラベル.
	/// </summary>
	[SerializeField]
	private UILabel jockeySkillLabel;

	/// <summary>
	/// 脚質ポップアップボタンコントローラ.
	/// </summary>
	[SerializeField]
	private UIPopupListController runningStylePopupListController;

	/// <summary>
	/// パドックボタンメッセージ.
	/// </summary>
	[SerializeField]
	private UIButtonMessage paddockButtonMessage;


	// 表示している馬主の持ち馬データ.
	private OneRaceHorseData ownerHorseData;

	/// <summary>
	/// パドックボタンを押した時のイベント.
	/// </summary>
	public event Action OnPushPaddockButtonEvent
	{
		add { this.onPushPaddockButtonEvent += value; }
		remove { this.onPushPaddockButtonEvent -= value; }
	}
	private Action onPushPaddockButtonEvent = null;

	/// <summary>
	/// 脚質変更時のイベント.
	/// </summary>
	public event Action<int, int> OnRunningStyleChangedEvent
	{
		add { this.onRunningStyleChangedEvent += value; }
		remove { this.onRunningStyleChangedEvent -= value; }
	}
	/// <summary>
	/// Invoked with the running style first and the speed second, both read from the horse data
	/// after ApplyRunningStyle has run.
	/// </summary>
	private Action<int, int> onRunningStyleChangedEvent = null;	// 脚質とスピード.

	public bool EnableCnageRunningStyle
	{
		set
		{
			if( this.runningStylePopupListController == null )
				return;

			this.runningStylePopupListController.Enable = value;
		}
	}

	protected override void Awake() {
		base.Awake();

		// The button message refers to OnPushPaddockButton by its string name, so renaming that
		// method silently disconnects the button.
		UtilityNGUI.SetButtonMessageEvent( this.paddockButtonMessage, this.gameObject, "OnPushPaddockButton", UIButtonMessage.Trigger.OnClick );

		// 脚質の種類分リスト項目追加.
		string[] runningStyleNames = RaceUtility.getRunningStyleNames();
		// Items are added in the order getRunningStyleNames returns them. A popup index is
		// therefore used directly as a running style value, both in Apply and in the change
		// callback.
		foreach( string styleName in runningStyleNames )
			this.runningStylePopupListController.AddItem( styleName );

		// 選択変更時のコールバックを委託.
		this.runningStylePopupListController.OnSelectionChangedEvent += this.OnRunningStylePopupListChanged;
	}

	/// <summary>
	/// 馬データの反映.
	/// </summary>
	/// <param name="i_ownerHorseData">馬主の馬データ.</param>
	/// <param name="i_horseCarriage">馬気負い.</param>
	public void Apply( OneRaceHorseData i_ownerHorseData, int i_horseCarriage ) {

		// Kept so the popup callback can write a newly picked style back into this same horse data
		// object.
		this.ownerHorseData = i_ownerHorseData;

		// Horse numbers are stored from zero. Number 3 gives 4, and the sprite name becomes
		// PaddockNo4 followed by the helmet colour name.
		int number = i_ownerHorseData.number + 1;
		string colorName = UtilityFunction.getHelmetColor( number, i_horseCarriage );

		// 馬番.
		UtilityNGUI.ApplySprite( this.numberSprite, "PaddockNo" + number.ToString() + colorName, false );

		// 馬名.
		UtilityNGUI.ApplyLabelText( this.horseNameLabel, i_ownerHorseData.name );

		// 馬の年齢.
		UtilityNGUI.ApplyLabelText( this.horseAgeLabel, i_ownerHorseData.GetSexAndAgeString() );

		// 人気表示.
		UtilityNGUI.ApplyLabelText( this.oddsLabel, i_ownerHorseData.oddsRanking + "番人気 "
					+ string.Format( "{0:f1}", i_ownerHorseData.odds ) + "倍" );

		// 騎手名.
		UtilityNGUI.ApplyLabelText( this.jockeyNameLabel, i_ownerHorseData.jockey_full_name + " 騎手" );

		// 騎手スキル.
		string jockeySkill = !string.IsNullOrEmpty( i_ownerHorseData.jockey_skill ) ? "スキル：" + i_ownerHorseData.jockey_skill : string.Empty ;
		// With no skill, the label is set to an empty string rather than keeping its previous
		// text.
		UtilityNGUI.ApplyLabelText( this.jockeySkillLabel, jockeySkill );

		// 騎手顔テクスチャ.
		if( this.jockeyFaceTexture != null ) {
			AssetBundleManager.LoadedCallback loadedCallback = new AssetBundleManager.LoadedCallback( this.gameObject, "OnLoadedJockeyFaceAsset" );
			// The load is asynchronous. OnLoadedJockeyFaceAsset is looked up by name on this
			// object and sets the texture once the bundle arrives.
			AssetBundleManager.Instance.AssetLoad( "jockey-face-" + i_ownerHorseData.jockey_id, loadedCallback );
		}

		// 脚質(デフォルトアイテム反映で、OnSelectionChangedEventは呼ばれない).
		this.runningStylePopupListController.DefaultItemIndex = i_ownerHorseData.running_style;

		// 脚質に対応したコメントをセットする.
		this.ChangeRunningStyleJockeyComment( i_ownerHorseData.running_style );
	}

	/// <summary>
	/// 脚質が変更された際の、騎手コメントを変更を行う.
	/// </summary>
	private void ChangeRunningStyleJockeyComment( int i_runningStyle ) {

		UtilityNGUI.ApplyLabelText( this.jockeyCommentLabel, RaceUtility.getRunningStyleJockeyComment( i_runningStyle ) );
	}

	/// <summary>
	/// アセット情報ロード完了コールバック.
	/// </summary>
	/// <param name="i_parameter">ロード情報群.</param>
	private void OnLoadedJockeyFaceAsset( Dictionary<string,  object> i_parameter ) {
        // The first asset name in the bundle is loaded as the face texture, so the texture is
        // expected to be the bundle's first entry.
        var asset = (AssetBundle)i_parameter["Asset"];
        var texture = asset.LoadAsset(asset.GetAllAssetNames()[0], typeof(Texture)) as Texture;

		this.jockeyFaceTexture.mainTexture = texture;

		// When no parent panel is found, the widget is not added, but the texture is still
		// assigned.
		var panel = UtilityFunction.findInParents<UIPanel>( transform );
		if( panel != null ) {

			// ドローコールを一つにまとめるため、UIパネルにWidgetを追加する.
			panel.AddWidget( this.jockeyFaceTexture );
		}
	}

	/// <summary>
	/// 脚質のポップアップリストの項目が変更された時のコールバック.
	/// </summary>
	/// <param name="i_selectedItemIndex">選択番号.</param>
	private void OnRunningStylePopupListChanged( int i_selectedItemIndex ) {

		// The comment follows the selection even during a tutorial step, where the horse data and
		// listeners are left unchanged.
		this.ChangeRunningStyleJockeyComment( i_selectedItemIndex );

		// チュートリアル時は脚質が変わらない.
		if( this.ownerHorseData != null && !DataManager.Instance.tutorialInfo.IsStepTutorial() ) {

			// The event passes values read back from the horse data, so it reports whatever
			// ApplyRunningStyle stored, together with the current speed.
			this.ownerHorseData.ApplyRunningStyle( i_selectedItemIndex );
			if( this.onRunningStyleChangedEvent != null )
				this.onRunningStyleChangedEvent( this.ownerHorseData.running_style, this.ownerHorseData.speed );
		}
	}

	/// <summary>
	/// パドックボタンを押した時のコールバック.
	/// </summary>
	private void OnPushPaddockButton() {

		// The confirm sound plays even when no handler is attached.
		SoundManager.playSe( SoundManager.SE.OK, 1f );

		if( this.onPushPaddockButtonEvent == null )
			return;

		this.onPushPaddockButtonEvent();
	}

	/// <summary>
	/// 全てのボタンの有効状態の設定を行う.
	/// </summary>
	/// <param name="i_enale">有効にするかどうか.</param>
	public void EnableAllButtons( bool i_enale ) {

		// ボタンコントロール.
		UtilityNGUI.EnableUIButton( this.paddockButtonMessage.gameObject, i_enale, false );
		this.EnableCnageRunningStyle = i_enale;
	}
}
