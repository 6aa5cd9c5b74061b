/*
 * Shows a list of pick-up horses one after another on a 3D model. Each entry's body and mark
 * textures are loaded as asset bundles, then the model runs between waypoint nodes while a status
 * board shows that entry's name, rarity, stat ranks and abilities. A StateMachine driven from
 * Update carries control: RequestChange3DViewHorseData starts the loading, then ShowStart leads
 * into a Stay, Leave, Inside, AppearanceMove cycle, and Inside advances appearanceIndex as it
 * ends. SetHorseTexture is the one place that writes the model material and the board for an
 * index; ShowStart, AppearanceMove and clicks during Stay call it.
 */
using System.Collections.Generic;

using PreviewLabs;
using UnityEngine;

public class Gacha3DView : UI2DLayoutItem {
	/// <summary>
	/// Values double as indexes into animationInformations, so the inspector array must list its
	/// clips in this same order; MAX only sizes that array and is not a playable entry.
	/// </summary>
	public enum E_ANIMATION_TYPE {
		MIN = 0,
		IDLE = MIN,
		RUN,
		HAPPY,
		ASIAGE,
		BURUBURU,
		KUBISUKOSHI,
		WHIP,
		HIDARIMUKI,
		MAX
	}

	/// <summary>
	/// One clip slot: Awake registers animationClip on the model under name and sets it to loop
	/// when isLoop is true, and PlayAnimation cross-fades by that same name.
	/// </summary>
	[System.Serializable]
	public class AinmationInformation {
		public string name;
		public AnimationClip animationClip;
		public bool isLoop;

		private AinmationInformation() {
			this.name = string.Empty;
			this.animationClip = null;
			this.isLoop = false;
		}
	}

	/// <summary>
	/// A stat plate slot on the board; Used marks it as claimed during one SetHorseTexture pass,
	/// and plates still unclaimed at the end of that pass are hidden.
	/// </summary>
	[System.Serializable]
	public class DisplayStatusPlate {
		private bool used;
		public GameObject plateObject;

		public bool Used {
			get {
				return this.used;
			}
			set {
				this.used = value;
			}
		}
	}

	/// <summary>
	/// Inspector-assigned board widgets that SetHorseTexture fills for the current entry;
	/// counterMeasureObject needs children named Icon and Label.
	/// </summary>
	[System.Serializable]
	public class Status {
		public UILabel namePlate = null;
		public UISprite raritySprite = null;
		public UISprite apperaranceSprite = null;
		public UILabel commentPlate;
		public UISprite newSprite = null;
		public UISprite measureSprite;
		public UILabel phylesisNamePlate;
		public GameObject counterMeasureObject;
		public DisplayStatusPlate[] displayStatusPlates;
		public List<FrameAbility> frameAbilityArray;
		public UILabel abilityCautionPlate;
	}

	/// <summary>
	/// One horse to show. The load callbacks turn the two asset keys into textureBody and
	/// textureMark. The stat fields carry codes that SwitchDisplayStatusPlate maps to rank sprites,
	/// rarity uses the codes in SwitchRarityTexture, and newFlag and measureFlag count as set only
	/// when they equal "1".
	/// </summary>
	public class HorsePickUpInformation {
		public string textureBodyAssetKey;
		public string textureMarkAssetKey;
		public Texture textureBody;
		public Texture textureMark;
		public string id;
		public string comment;
		public string newFlag;
		public string appearAsset;
		public string eventCounterMeasureAsset;
		public string measureFlag;
		public string eventEffect;
		public string name;
		public string phylesisName;
		public int rarity;
		public int speed;
		public int stamina;
		public int accelerate;
		public int spirit;
		public int temperament;
		public int dexterity;
		public int power;
		public int explode;

		public List<AbilityVisualizer.AbilityInformation> abilityInformationList = new List<AbilityVisualizer.AbilityInformation>();
	}

	/// <summary>
	/// ウェイポイントのタイプ.
	/// </summary>
	private enum WAYPOINT {
		/// <summary>
		/// These values index nodeList, so the serialized list needs the inside, appearance and
		/// leave nodes at positions 0, 1 and 2.
		/// </summary>
		INSIDE = 0,		// 厩舎から出たところ.
		APPEARANCE,		// 立ち止まって顔を見せるところ
		LEAVE,			// 厩舎に帰るところ.
	}

	/// <summary>
	/// Holds the current state's Begin, Update and End delegates; each State_ method only assigns
	/// them, and Update calls Execute once per frame.
	/// </summary>
	private StateMachine stateMachine = new StateMachine();

	/// <summary>
	/// Seconds, summed from Time.deltaTime in State_Stay before the horse leaves.
	/// </summary>
	private const float stayTime = 8.0f;						// 立ち止る時間.
	/// <summary>
	/// Passed to the waypoint time control for the run to the appearance node and for the run to
	/// the leave node.
	/// </summary>
	private const float appearanceMoveTime = 0.8f;				// 出現時、退出時に掛かる移動時間.
	private const float appearanceStrength = 30.0f;				// 出現枠の移動の強さ.

	private GameObject horseObject;				// 馬オブジェクト.
	private WayPoint horseWayPoint;				// 馬のウェイポイント移動.
	private Animation animationScript;			// 馬のアニメーション管理.
	private Vector3 statusBoardPosition = Vector3.zero;		// ステータスボードDefaultポジション.
	private Vector3 appearancePosition = Vector3.zero;		// 出現位置.
	/// <summary>
	/// Reset to 0 in State_Stay's Begin and compared with stayTime each frame.
	/// </summary>
	private float stayTimeCounter;				// 止っている時間のカウンタ.
	private Transform waypointTargetAppearance;	// ウェイポイント登録要素.
	private Transform waypointTargetLeave;		// ウェイポイント登録要素.
	private GameObject statusBoard;				// ステータスボード.
	private GameObject appearance;				// 出現枠.
	/// <summary>
	/// Index into horsePickUpInformationList of the horse on show; Reset sets it to 0 and
	/// SwitchNextAppearance wraps it past the end.
	/// </summary>
	private int appearanceIndex;				// 出現中の馬データのIndex.
	/// <summary>
	/// Instance of the counter-measure prefab whose UIAtlas the Icon sprite uses;
	/// ReleaseEventCounterMeasureAsset destroys it.
	/// </summary>
	private GameObject eventConterMeasureAsset;	// イベント対策アセット.

	/// <summary>
	/// Plays the Root transform forward from ShowStart, and plays it reversed on close before the
	/// view is destroyed.
	/// </summary>
	private BezierTransformer rootTransformer;
	public UIAtlas gachaLayoutCommonAtlas = null;
	/// <summary>
	/// Second atlas searched for the appearance frame sprite when gachaLayoutCommonAtlas lacks it;
	/// set through ExternalAtlas.
	/// </summary>
	private UIAtlas externalAtlas = null;

	public Status status;
	[SerializeField]
	private List<WayPointNode> nodeList = new List<WayPointNode>();

	/// <summary>表示用馬データリスト</summary>
	private List<HorsePickUpInformation> horsePickUpInformationList;

	/// <summary>アニメーションデータ</summary>
	public Gacha3DView.AinmationInformation[] animationInformations = new Gacha3DView.AinmationInformation[(int)E_ANIMATION_TYPE.MAX];

	public UIAtlas ExternalAtlas {
		set {
			this.externalAtlas = value;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake() {
		base.Awake();

		// オブジェクトを検索しておく.
		this.horseObject = this.transform.Find("Root/GachaHorseModel").gameObject;
		this.rootTransformer = this.transform.Find("Root").GetComponent<BezierTransformer>();

		// アニメーションクリップを登録する（0番を一番最初に再生させる）.
		Animation animation = this.horseObject.GetComponent<Animation>();
		if(animation != null) {
			// Every slot is read, so each inspector entry needs a clip before this runs.
			for(int i = 0; i < this.animationInformations.Length; ++i) {
				AnimationClip animationClip = this.animationInformations[i].animationClip;
				string name = this.animationInformations[i].name;
				
				if(this.animationInformations[i].isLoop == true) {
					// The wrap mode is set on the clip object itself, so the clip also loops
					// anywhere else it is used.
					animationClip.wrapMode = WrapMode.Loop;
				}
				
				// Slot 0 becomes the default clip only when the Animation component has none of
				// its own.
				if(animation.clip == null && i == 0) {
					animation.clip = animationClip;
				}
				
				animation.AddClip(animationClip, name);
			}
		}
		
		this.horseObject.AddComponent<HorseStepAnimationEventListener>();
		// This is the same component as above; when the model has none, PlayAnimation does
		// nothing.
		this.animationScript = this.horseObject.GetComponent<Animation>();
		this.horseWayPoint = this.horseObject.GetComponent<WayPoint>();
		this.statusBoard = this.transform.Find("Root/StatusBoard").gameObject;
		// Default local positions of the board and the appearance frame, restored by Reset and
		// used as spring targets by the show states.
		this.statusBoardPosition = this.statusBoard.transform.localPosition;
		this.appearance = this.transform.Find("Root/Appearance").gameObject;
		this.appearancePosition = this.appearance.transform.localPosition;
			
		// Starts with IDLE and leaves the machine waiting until horse data is requested.
		this.PlayAnimation(E_ANIMATION_TYPE.MIN);
		this.stateMachine.SetState(this.State_Idle);
	}

	private void OnDestroy() {
		// Destroys the counter-measure prefab instance so that it does not outlive this view.
		if(this.eventConterMeasureAsset != null) {
			this.ReleaseEventCounterMeasureAsset();
		}
	}

	/// <summary>
	/// 実行
	/// </summary>
	private void Update() {
		if(this.stateMachine != null) {
			this.stateMachine.Execute();
		}
	}

	/// <summary>
	/// 3D表示するための馬データを切り替え要求
	/// </summary>
	/// <param name="i_horsePickUpInformationList"></param>
	public void RequestChange3DViewHorseData(List<HorsePickUpInformation> i_horsePickUpInformationList) {
		// リストではない場合
		if(i_horsePickUpInformationList == null) {
			return;
		}

		// リストでデータが入っていない場合
		if(i_horsePickUpInformationList.Count <= 0) {
			return;
		}

		// The list is kept as given: the load callbacks write textures into its entries, and every
		// later state reads them from it.
		this.horsePickUpInformationList = i_horsePickUpInformationList;
		this.stateMachine.SetState(this.State_RequestChange3DViewHorseData, false);
	}

	/// <summary>
	/// コールバック：馬の胴体テクスチャロード完了.
	/// </summary>
	/// <param name="i_object"></param>
	private void OnLoadedHorseBodyTexture(Dictionary<string, object> i_object) {
		// Assetデータ配列を取得
		AssetBundle assetBundles = (AssetBundle)i_object["Asset"];
		// Index is the value State_RequestChange3DViewHorseData put in the callback parameters,
		// and it ties the loaded texture to its list entry.
		int index = (int)i_object["Index"];
		
		// テクスチャを取得.
		this.horsePickUpInformationList[index].textureBody = assetBundles.LoadAsset(assetBundles.GetAllAssetNames()[0]) as Texture;
	}

	/// <summary>
	/// コールバック：馬のマークテクスチャロード完了.
	/// </summary>
	/// <param name="i_object"></param>
	private void OnLoadedHorseMarkTexture(Dictionary<string, object> i_object) {
		// Assetデータ配列を取得
		AssetBundle assetBundles = (AssetBundle)i_object["Asset"];
		int index = (int)i_object["Index"];
		
		// テクスチャを取得.
		this.horsePickUpInformationList[index].textureMark = assetBundles.LoadAsset(assetBundles.GetAllAssetNames()[0]) as Texture;
	}

	/// <summary>
	/// 対策アイコン取得完了コールバック
	/// </summary>
	/// <param name="i_object"></param>
	private void OnLoadedEventCounterMeasureIcon(Dictionary<string, object> i_object) {
		// Any earlier instance is destroyed first, so at most one counter-measure atlas prefab
		// exists at a time.
		this.ReleaseEventCounterMeasureAsset();

		// Assetデータ配列を取得
		AssetBundle asset = (AssetBundle)i_object["Asset"];

		UISprite iconSprite = this.status.counterMeasureObject.transform.Find("Icon").gameObject.GetComponent<UISprite>();
		
		// The prefab is found in the bundle by its .prefab name and instantiated, and the Icon
		// sprite then takes the atlas component on that instance.
		this.eventConterMeasureAsset = Instantiate(asset.LoadAsset(UtilityFunction.FindAssetName(asset, ".prefab", true))) as GameObject;
		iconSprite.atlas = this.eventConterMeasureAsset.GetComponent<UIAtlas>();

		// シェーダの再付与.
		UtilityNGUI.ReattachShaderInUISprites(this.status.counterMeasureObject);

		// 子パネルを含めてRefreshを呼ぶ.
		foreach(UIPanel panel in FindObjectsOfType(typeof(UIPanel))) {
			panel.Refresh();
		}
	}

	/// <summary>
	/// 3D馬にテクスチャをアサインする
	/// </summary>
	private void SetHorseTexture(int i_index) {
		// 馬オブジェクトがない
		if(this.horseObject == null) {
			return;
		}

		// 上限chk
		if(i_index >= this.horsePickUpInformationList.Count) {
			// Only the upper bound is checked; callers pass appearanceIndex, which Reset and
			// SwitchNextAppearance keep inside the list.
			return;
		}

		// タテガミのレイヤー.
		GameObject reference = this.horseObject.transform.Find ("HorseSkeleton2/Reference").gameObject;
		if(reference == null) {
			return;
		}

		// テクスチャ.
		Texture textureBody = this.horsePickUpInformationList [i_index].textureBody;
		if(textureBody != null) {
			// A texture that is still null leaves the material with whatever the previous horse
			// set.
			reference.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", textureBody);
		}

		// マーク.
		Texture textureMark = this.horsePickUpInformationList [i_index].textureMark;
		if(textureMark != null) {
			reference.GetComponent<Renderer>().materials[0].SetTexture("_DecalTex", textureMark);
		}
		
		// 名前
		this.status.namePlate.text = this.horsePickUpInformationList[i_index].name;
		this.status.commentPlate.text = this.horsePickUpInformationList[i_index].comment;
		this.status.phylesisNamePlate.text = this.horsePickUpInformationList[i_index].phylesisName;

		// レアリティ.
		this.SwitchRarityTexture(this.status.raritySprite, this.horsePickUpInformationList [i_index].rarity);

		// 対策アイコンを表示したオブジェクトを有効にする
		if(this.status.counterMeasureObject != null) {
			// The block is switched on here and switched off again below when the entry has no
			// effect text, so the icon shows only together with an effect.
			this.status.counterMeasureObject.SetActive(true);

			// 対策アイコンに表示するアセットを指定に.
			string eventCounterMeasureAsset = this.horsePickUpInformationList[i_index].eventCounterMeasureAsset;
			if(eventCounterMeasureAsset != string.Empty) {
				UISprite uiSprite = this.status.counterMeasureObject.transform.Find("Icon").gameObject.GetComponent<UISprite>();
				uiSprite.spriteName = eventCounterMeasureAsset;
				uiSprite.MakePixelPerfect();
			}

			// 効果を記載
			string eventEffect = this.horsePickUpInformationList[i_index].eventEffect;
			if(eventEffect != string.Empty) {
				UILabel label = this.status.counterMeasureObject.transform.Find("Label").gameObject.GetComponent<UILabel>();
				if(label != null) {
					label.text = this.horsePickUpInformationList[i_index].eventEffect;
				}
			}

			// 指定がない場合は非表示
			if(string.IsNullOrEmpty(eventEffect)) {
				this.status.counterMeasureObject.SetActive(false);
			}
		}

		// 出現枠.
		if(this.horsePickUpInformationList[i_index].appearAsset == string.Empty) {
			this.status.apperaranceSprite.enabled = false;
		} else {
			string spriteName = this.horsePickUpInformationList[i_index].appearAsset;
			if(this.gachaLayoutCommonAtlas != null && this.gachaLayoutCommonAtlas.GetSprite(spriteName) != null) {
				this.status.apperaranceSprite.atlas = this.gachaLayoutCommonAtlas;
				this.status.apperaranceSprite.spriteName = spriteName;
				this.status.apperaranceSprite.MakePixelPerfect();
				this.status.apperaranceSprite.enabled = true;
			} else if(this.externalAtlas != null && this.externalAtlas.GetSprite(spriteName) != null) {
				this.status.apperaranceSprite.atlas = this.externalAtlas;
				this.status.apperaranceSprite.spriteName = spriteName;
				this.status.apperaranceSprite.MakePixelPerfect();
				this.status.apperaranceSprite.enabled = true;
			} else {
				this.status.apperaranceSprite.enabled = false;
			}
		}

		// new表示.
		if(this.horsePickUpInformationList[i_index].newFlag == "1") {
			this.status.newSprite.enabled = true;
		} else {
			this.status.newSprite.enabled = false;
		}

		if(this.horsePickUpInformationList[i_index].measureFlag == "1") {
			this.status.measureSprite.enabled = true;
		} else {
			this.status.measureSprite.enabled = false;
		}
		
		// ステータスを一度非表示にする.
		foreach(DisplayStatusPlate one in this.status.displayStatusPlates) {
			// All plates are released and shown so the stat calls that follow can claim them in
			// call order. For example, with speed 50, stamina 0 and accelerate 10, plate 0 shows
			// スピード as status_S, stamina claims nothing, and plate 1 shows 瞬発力 as status_D.
			one.Used = false;
			one.plateObject.SetActive(true);
		}

		// スピード（S〜E）.
		this.SwitchDisplayStatusPlate("スピード", this.horsePickUpInformationList[i_index].speed);
		// スタミナ（S〜E）.
		this.SwitchDisplayStatusPlate("スタミナ", this.horsePickUpInformationList[i_index].stamina);
		// 瞬発力（S〜E）.
		this.SwitchDisplayStatusPlate("瞬発力", this.horsePickUpInformationList[i_index].accelerate);
		// 根性（S〜E）.
		this.SwitchDisplayStatusPlate("根性", this.horsePickUpInformationList[i_index].spirit);
		// 気性（A〜E）.
		this.SwitchDisplayStatusPlate("気性", this.horsePickUpInformationList[i_index].temperament);
		// パワー（S〜E）.
		this.SwitchDisplayStatusPlate("パワー", this.horsePickUpInformationList[i_index].power);
		// 器用（S〜E）.
		this.SwitchDisplayStatusPlate("器用", this.horsePickUpInformationList[i_index].dexterity);
		// 爆発力（S〜E）.
		this.SwitchDisplayStatusPlate("爆発力", this.horsePickUpInformationList[i_index].explode);
		
		// スイッチの切れているステータスを非表示.
		foreach(DisplayStatusPlate one in this.status.displayStatusPlates) {
			// A plate is left unclaimed when its stat had an unrecognised code or when there were
			// fewer stats than plates; every such plate is hidden.
			if(one.Used == false) {
				one.plateObject.SetActive(false);
			}
		}

		// 馬の属性.
		FrameAbility.ApplyToList(ref this.status.frameAbilityArray, ref this.horsePickUpInformationList[i_index].abilityInformationList);

		// 指定.
		if(this.status.abilityCautionPlate != null) {
			// The caution plate is shown only when the entry lists at least one ability.
			if(0 < this.horsePickUpInformationList[i_index].abilityInformationList.Count) {
				this.status.abilityCautionPlate.enabled = true;
			} else {
				this.status.abilityCautionPlate.enabled = false;
			}
		}
	}

	/// <summary>
	/// アニメーションを再生する
	/// </summary>
	private void PlayAnimation(Gacha3DView.E_ANIMATION_TYPE i_type, float i_crossFadeTime = 0.0f) {
		if(this.animationScript != null) {
			// The enum value is used as the array index, so the slot at that position supplies the
			// clip name.
			string name = this.animationInformations[(int)i_type].name;
			this.animationScript.CrossFade(name, i_crossFadeTime);
		}
	}

	/// <summary>
	/// レアリティ用テクスチャを指定
	/// </summary>
	/// <param name="i_uiSprite"></param>
	/// <param name="i_value"></param>
	private void SwitchRarityTexture(UISprite i_uiSprite, int i_value) {

		// チェック.
		if(i_uiSprite == null) {
			return;
		}

		// 素材リストから指定のレアリティの敏感さを探してくる.
		string name = string.Empty;
		// Only these eight codes have sprites. For example, 42 selects rarity_AA, while 41 or 0
		// leaves the name empty and the sprite is hidden.
		switch(i_value) {
		case 10:
			name = "rarity_D";
			break;
		case 20:
			name = "rarity_C";
			break;
		case 30:
			name = "rarity_B";
			break;
		case 40:
			name = "rarity_A";
			break;
		case 42:
			name = "rarity_AA";
			break;
		case 50:
			name = "rarity_S";
			break;
		case 52:
			name = "rarity_SS";
			break;
		case 53:
			name = "rarity_SSP";
			break;
		}

		// 見たい名前の素材をNGUISpriteにアタッチ.
		if(name != string.Empty) {
			i_uiSprite.enabled = true;
			i_uiSprite.spriteName = name;
			i_uiSprite.MakePixelPerfect();
		}else{
			i_uiSprite.enabled = false;
		}
	}

	/// <summary>
	/// ステータス用テクスチャを指定
	/// </summary>
	/// <param name="i_name"></param>
	/// <param name="i_value"></param>
	private void SwitchDisplayStatusPlate(string i_name, int i_value) {
		string name = string.Empty;
		// An unrecognised code such as 0 or 12 returns before any plate is claimed, so that stat
		// takes no slot; 41 maps to status_APlus and 42 to status_AA.
		switch(i_value) {
		case 10:
			name = "status_D";
			break;
		case 11:
			name = "status_DPlus";
			break;
		case 20:
			name = "status_C";
			break;
		case 21:
			name = "status_CPlus";
			break;
		case 30:
			name = "status_B";
			break;
		case 31:
			name = "status_BPlus";
			break;
		case 40:
			name = "status_A";
			break;
		case 42:
			name = "status_AA";
			break;
		case 41:
			name = "status_APlus";
			break;
		case 50:
			name = "status_S";
			break;
		case 51:
			name = "status_SPlus";
			break;
		case 52:
			name = "status_SS";
			break;
		default:
			return;
		}

		// 見たい名前の素材をNGUISpriteにアタッチ.
		DisplayStatusPlate displayStatusPlate = null;
		// Claims the first free plate in array order.
		foreach(DisplayStatusPlate one in this.status.displayStatusPlates) {
			if(one.Used == false) {
				displayStatusPlate = one;
				displayStatusPlate.Used = true;
				break;
			}
		}

		// 終端チェック.
		if(displayStatusPlate == null) {
			// When every plate is already claimed, the stat is dropped.
			return;
		}

		// 文字列表示.
		GameObject label = displayStatusPlate.plateObject.transform.Find("Label").gameObject;
		if (label != null) {
			UILabel uiLabel = label.GetComponent<UILabel>();
			uiLabel.text = i_name;
		}

		// ランク表示.
		GameObject rankSprite = displayStatusPlate.plateObject.transform.Find("Rank").gameObject;
		if(rankSprite != null) {
			UISprite uiSprite = rankSprite.GetComponent<UISprite>();
			uiSprite.spriteName = name;
			uiSprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// 初期地点に戻す
	/// </summary>
	public void Reset() {
		this.appearanceIndex = 0;
		// nodeList[0] is the INSIDE node, so the model starts at the inside position.
		this.horseObject.transform.localPosition = this.nodeList[0].transform.localPosition;
		this.statusBoard.transform.localPosition = this.statusBoardPosition;
		this.appearance.transform.localPosition = this.appearancePosition;
		// Stops any transition in progress so the position set above holds.
		this.horseWayPoint.StopTransition();
		// Begins the frame's spring at its default position with strength 0, so that a spring
		// target left by an interrupted show is replaced.
		SpringPosition.Begin(this.appearance, this.appearancePosition, 0.0f);
	}

	/// <summary>
	/// 止っている際のアニメーションをランダムで再生
	/// </summary>
	private void PlayStayAnimationRandom() {
		// RUN is left out, so the stay loop picks from the seven standing clips.
		int[] animationTypeIndexs = {
			(int)E_ANIMATION_TYPE.IDLE,
			(int)E_ANIMATION_TYPE.ASIAGE,
			(int)E_ANIMATION_TYPE.HAPPY,
			(int)E_ANIMATION_TYPE.BURUBURU,
			(int)E_ANIMATION_TYPE.KUBISUKOSHI,
			(int)E_ANIMATION_TYPE.WHIP,
			(int)E_ANIMATION_TYPE.HIDARIMUKI,
		};
		
		// The integer overload excludes its upper bound, which gives an index from 0 to 6.
		int animationIndex = UnityEngine.Random.Range(0, animationTypeIndexs.Length);
		this.PlayAnimation((E_ANIMATION_TYPE)animationTypeIndexs[animationIndex], 0.1f);
	}


//---------------------------------------------------------------
// ワーク系.
//---------------------------------------------------------------

	/// <summary>
	/// 待機
	/// </summary>
	private void State_Idle() {}

	/// <summary>
	/// 3D表示した馬データを切り替える
	/// </summary>
	private void State_RequestChange3DViewHorseData() {
		// Begin resets the view and requests two bundles for each entry; Update then polls until
		// every entry has both textures.
		this.stateMachine.Begin = () => {
			// 状態を初期化
			this.Reset();

			// データロード開始
			for(int i = 0; i < this.horsePickUpInformationList.Count; ++i) {
				AssetBundleManager.LoadedCallback loadedCallback;

				// 胴体テクスチャ
				loadedCallback = new AssetBundleManager.LoadedCallback(this.gameObject, "OnLoadedHorseBodyTexture");
				// Index comes back in the callback's dictionary and selects which entry to fill.
				loadedCallback.Parameter.Add("Index", i);
				SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(this.horsePickUpInformationList[i].textureBodyAssetKey, loadedCallback);

				// マーク
				loadedCallback = new AssetBundleManager.LoadedCallback(this.gameObject, "OnLoadedHorseMarkTexture");
				loadedCallback.Parameter.Add("Index", i);
				SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad(this.horsePickUpInformationList[i].textureMarkAssetKey, loadedCallback);
			}

			// The loading screen stays up until Update finds every texture; if a load never fills
			// one, the machine also stays in this state.
			SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingStart();
		};

		this.stateMachine.Update = () => {
			// 読み込みが全切りまで待つ.
			for(int i = 0; i < this.horsePickUpInformationList.Count; ++i) {
				if(this.horsePickUpInformationList[i].textureBody == null ||
				   this.horsePickUpInformationList[i].textureMark == null) {
					return;
				}
			}

			// Every texture is present, so the loading screen ends and the first horse is shown.
			SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
			
			// Startパターンを変更
			this.stateMachine.SetState(this.State_ShowStart);
		};
	}

	/// <summary>
	/// ショー開始時状態
	/// </summary>
	private void State_ShowStart() {
		this.stateMachine.Begin = () => {
			// appearanceIndex is 0 here after Reset. Unlike AppearanceMove, this passes 0 to the
			// time control instead of appearanceMoveTime, plays no RUN clip and starts the Root
			// intro.
			this.SetHorseTexture(this.appearanceIndex);
			this.horseWayPoint.TransitionSettingToTimeControl(0.0f);
			this.horseWayPoint.StartTransition(this.nodeList[(int)WAYPOINT.APPEARANCE]);
			this.rootTransformer.StartTransform(null);
		};
		
		this.stateMachine.Update = () => {
			// 所定の位置までついたら立ち止って、顔を見せる.
			if(this.horseWayPoint.IsTransitionFinish()) {
				Vector3 appearanceTargetPosition = this.appearancePosition;
				// The frame springs 200 units along x from its default position; State_Leave
				// springs it back.
				appearanceTargetPosition.x += 200.0f;
				const float strength = 30.0f;
				SpringPosition.Begin(this.appearance, appearanceTargetPosition, strength);
				
				this.stateMachine.SetState(this.State_Stay);
			}
		};
	}

	/// <summary>
	/// 出現移動状態
	/// </summary>
	private void State_AppearanceMove() {
		this.stateMachine.Begin = () => {
			this.SetHorseTexture(this.appearanceIndex);
			this.PlayAnimation(E_ANIMATION_TYPE.RUN);
			this.horseWayPoint.TransitionSettingToTimeControl(Gacha3DView.appearanceMoveTime);
			this.horseWayPoint.StartTransition(this.nodeList[(int)WAYPOINT.APPEARANCE]);
		};

		this.stateMachine.Update = () => {
			// 所定の位置までついたら立ち止って、顔を見せる.
			if(this.horseWayPoint.IsTransitionFinish()) {
				Vector3 appearanceTargetPosition = this.appearancePosition;
				// The arrival handling is the same as in State_ShowStart.
				appearanceTargetPosition.x += 200.0f;
				const float strength = 30.0f;
				SpringPosition.Begin(this.appearance, appearanceTargetPosition, strength);
				
				this.stateMachine.SetState(this.State_Stay);
			}
		};
	}

	/// <summary>
	/// 立ち止まり状態
	/// </summary>
	private void State_Stay() {
		this.stateMachine.Begin = () => {
			this.stayTimeCounter = 0.0f;
			this.PlayStayAnimationRandom();
		};

		// 止まっている指定の時間が立ったら移動を始める.
		this.stateMachine.Update = () => {
			// A non-looping stay clip stops when it is done, so a new random clip starts; a
			// looping pick keeps playing until the state ends.
			if(this.animationScript.isPlaying == false) {
				this.PlayStayAnimationRandom();
			}

			this.stayTimeCounter += Time.deltaTime;
			// With stayTime at 8.0 and 60 frames per second, the horse leaves after about 480
			// frames.
			if(this.stayTimeCounter >= Gacha3DView.stayTime) {
				this.stateMachine.SetState(this.State_Leave);
			}
		};
	}

	/// <summary>
	/// 退去状態
	/// </summary>
	private void State_Leave() {
		this.stateMachine.Begin = () => {
			this.PlayAnimation(E_ANIMATION_TYPE.RUN, 0.1f);
			this.horseWayPoint.TransitionSettingToTimeControl(Gacha3DView.appearanceMoveTime);
			this.horseWayPoint.StartTransition(this.nodeList[(int)WAYPOINT.LEAVE]);

			// The frame springs back to its default position while the horse runs to the leave
			// node.
			SpringPosition.Begin(this.appearance, this.appearancePosition, 30.0f);
		};

		this.stateMachine.Update = () => {
			if(this.horseWayPoint.IsTransitionFinish()) {
				this.stateMachine.SetState(this.State_Inside);
			}
		};
	}

	/// <summary>
	/// 厩舎内状態
	/// </summary>
	private void State_Inside() {
		this.stateMachine.Begin = () => {
			// Returns to the INSIDE node with a time setting of 0, ready for the next entry to run
			// in.
			this.horseWayPoint.TransitionSettingToTimeControl(0.0f);
			this.horseWayPoint.StartTransition(this.nodeList[(int)WAYPOINT.INSIDE]);
		};

		this.stateMachine.Update = () => {
			if(this.horseWayPoint.IsTransitionFinish()) {
				this.stateMachine.SetState(this.State_AppearanceMove);
			}
		};

		// 次の出現馬の番にしておく.
		this.stateMachine.End = () => {
			// Advances to the next entry as Inside ends; with three horses, index 2 wraps to 0.
			this.SwitchNextAppearance();
		};
	}

//---------------------------------------------------------------
// ユーザインター系.
//---------------------------------------------------------------

	/// <summary>
	/// クリックされた
	/// </summary>
	private void RedirectedOnClick() {
		// Clicks count only while the horse is standing. The board and the model switch to the
		// next entry at once, while stayTimeCounter keeps running, and Inside's End advances once
		// more after the horse leaves.
		if(this.stateMachine.IsSameState(this.State_Stay)) {
			this.SwitchNextAppearance();
			this.SetHorseTexture(this.appearanceIndex);
		}
	}

	/// <summary>
	/// 次の出現馬に切り替え
	/// </summary>
	private void SwitchNextAppearance() {

		// Without data the index stays as it is, which also avoids a modulo by zero.
		if (this.horsePickUpInformationList == null) {
			return;
		}

		if (this.horsePickUpInformationList.Count <= 0) {
			return;
		}

		// Wraps past the end: with 4 entries, index 3 becomes (3 + 1) % 4 = 0.
		this.appearanceIndex = (this.appearanceIndex + 1) % this.horsePickUpInformationList.Count;
	}

	/// <summary>
	/// イベント対策アセットを開放
	/// </summary>
	private void ReleaseEventCounterMeasureAsset() {
		// コードで作成したアセットはアンロードしない.
		UISprite uiSprite = this.status.counterMeasureObject.transform.Find("Icon").GetComponent<UISprite>();
		if(uiSprite != null) {
			// The sprite drops its atlas reference before the instance that owns that atlas is
			// destroyed.
			uiSprite.atlas = null;
		}
		
		if(this.eventConterMeasureAsset != null) {
			Destroy(this.eventConterMeasureAsset);
			// Cleared so that OnDestroy and the next icon load find no instance.
			this.eventConterMeasureAsset = null;
		}
	}

//---------------------------------------------------------------
// コールバック：Unity.
//---------------------------------------------------------------

	/// <summary>
	/// コールバック：閉じる
	/// </summary>
	private void OnPushButtonClose() {
		// Plays the Root transform in reverse and destroys the whole view only after it completes;
		// OnDestroy then releases the counter-measure instance.
		this.rootTransformer.IsReverse = true;
		this.rootTransformer.StartTransform(()=> {
			Destroy(this.gameObject);
		});
	}
}
