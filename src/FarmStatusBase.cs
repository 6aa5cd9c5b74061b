/*
 * Shared base for the farm status panels. It keeps the shown horse, builds a horse name bar and
 * status mark icons, maps quality values to rank sprites, and runs the sell flow through a chain
 * of server requests and dialog callbacks. Subclasses call initBase from their Start and
 * baseUpdate from their Update. initBase must run first, because it looks up the farm layer object
 * that the arrow, sell and next-week handlers send messages to. Button handlers check
 * touchIgnoreTime, which initBase and sceneActivated set to 10 and baseUpdate counts down, so taps
 * are dropped for the first ten updates.
 */
using UnityEngine;

public class FarmStatusBase : MonoBehaviour
{
    //マークのタイプ
    protected enum MARK_TYPE
    {
        TRAINING = 0,   //調教
        RACE = 1,       //レース
        REST_NOW = 2,   //休養（現在休み中）
        REST_AFTER_1 = 3, //休養（1週間後に休み予定）
        REST_AFTER_2 = 4  //休養（2週間後に休み予定）
    }

	/// <summary>
	/// Found by name in initBase and null until then; every SendMessage in this class goes through
	/// it.
	/// </summary>
	protected GameObject farmObj = null;
	public HorseBase horseInfo;
	public int stableCountNow;
	public int stableCountMax;
	
	public GameObject panelAnchorUp   = null;	//上部のコメント群のAnchor
	public GameObject panelAnchorBottom   = null;	//下部のダイアログのAnchor
	public GameObject panelAnchorCenter   = null;	//中部のダイアログのAnchor

	private HorseNameBar nameBarScript = null;

	protected GameObject horseInfoWindowObj = null;		//調教中より貰えるトレーニングのパネル
	protected GameObject commentObj = null;

	/// <summary>
	/// Counted in baseUpdate calls, not seconds: a value of 10 blocks the push handlers for ten
	/// updates.
	/// </summary>
	protected int touchIgnoreTime;	//タッチ無視のタイマー

	/// <summary>
	/// Counts down in seconds by Time.deltaTime in baseUpdate, so the last step can leave it
	/// slightly below zero.
	/// </summary>
	private float calenderGuardTime = 0.0f;		//カレンダーガード

	private const float CALENDER_GUARD_TIME	= 0.5f;		//カレンダーガードの時間
	
	private int sendNextWeekCount;					//送信次週送りカウント数
	
	/// <summary>
	/// Awake, Start and Update are empty here; the subclasses declare their own Start and Update,
	/// which call initBase and baseUpdate.
	/// </summary>
	void Awake()
	{
	}

	void Start()
	{
	}
	
	void Update()
	{
	}

	/// <summary>
	/// The subclass must call this once per frame; the touch timer steps by one per call, while the
	/// calendar guard steps by elapsed time.
	/// </summary>
	protected void baseUpdate()
	{
		//タッチ無視タイマー
		if (touchIgnoreTime > 0)
		{
			touchIgnoreTime--;
		}
		//カレンダーガード
		if (calenderGuardTime > 0.0)
		{
			calenderGuardTime -= Time.deltaTime;
		}
	}

	protected void initBase()
	{
		this.farmObj = GameObject.Find("layerFarmStableStatus(Clone)");

		//タッチ無視タイマー
		touchIgnoreTime = 10;
	}

	//シーンアクティブ後呼ばれる
	public virtual void sceneActivated()
	{
		//タッチ無視タイマー
		touchIgnoreTime = 10;
	}
	
	public virtual void setStatus(HorseBase horseInfo)
	{
		HorseBase.STATUS horseInfoStatus = horseInfo.Status;
		// Stored before the name bar is built, because createhorseNameBar reads this.horseInfo to
		// pick the bar's position.
		this.horseInfo = horseInfo;
		
		//馬名バーの作成
		if(nameBarScript == null)
		{
			// The bar is created only once and reused by later calls, so its position follows the
			// state of the first horse shown.
			createhorseNameBar();
		}
		//馬名バーのステータスセット
		nameBarScript.setStatus(horseInfoStatus);

		//養成馬ならトレーニングパネルもセットする
		if(horseInfoWindowObj != null && horseInfo.Status.State == (int)HorseBase.STATE.BROODMARE)
		{
			TrainingPaneInfo trainingPaneInfo = horseInfoWindowObj.GetComponent<TrainingPaneInfo>();
			trainingPaneInfo.setData(horseInfo.Status);
		}
	}

	private void createhorseNameBar()
	{
		//馬名バー生成
		GameObject horseNameBar = (GameObject)Instantiate(Resources.Load("prefabs/Common/CommonHorseNameBar"));

		// The parent is set before the local transform values, so those values are relative to
		// this panel.
		horseNameBar.transform.parent = this.gameObject.transform;
		// Broodmares get the bar higher (y -164) than other horses (y -280) in this panel's local
		// space.
		if (this.horseInfo.Status.State == (int)HorseBase.STATE.BROODMARE)
		{
			horseNameBar.transform.localPosition = new Vector3(-32, -164, 0);
		}
		else
		{
			horseNameBar.transform.localPosition = new Vector3 (-32, -280, 0);
		}
		horseNameBar.transform.localEulerAngles = new Vector3( 0, 0, 0);
		horseNameBar.transform.localScale = new Vector3(1f, 1f, 1f);
		
		nameBarScript = horseNameBar.GetComponent<HorseNameBar>();
	}
	
	/// <summary>
	/// ランクスプライトのセット
	/// </summary>
	/// <param name="para">Para.</param>
	/// <param name="panelPara">Panel para.</param>
	protected void setQualitySprite(int para, Transform panelPara, string spriteBase)
	{
		if(panelPara == null){ return; }
		
		string imageName = string.Empty;
		
		// Any value outside the four listed qualities falls to the Unknown sprite, so every value
		// picks some image name.
		switch(para)
		{
		case (int)UtilityProject.QUALITY.BEST:
			imageName = "FarmStatusRankGood";
			break;
		case (int)UtilityProject.QUALITY.GOOD:
			imageName = "FarmStatusRankOK";
			break;
		case (int)UtilityProject.QUALITY.NORMAL:
			imageName = "FarmStatusRankTriangle";
			break;
		case (int)UtilityProject.QUALITY.BAD:
			imageName = "FarmStatusRankX";
			break;
		default:
			imageName = "FarmStatusRankUnknown";
			break;
		}
		
		if(imageName.CompareTo(string.Empty) != 0)
		{
			// spriteBase is a child path under panelPara and must name an existing child.
			GameObject sprite = panelPara.Find(spriteBase).gameObject;
			NGUISupport.changeSpriteImage(sprite, imageName, null);
		}
	}

	/// <summary>
	/// マークのスプライトを貼り付けて、調教中、レース中、休養中を表示する.
	/// </summary>
	/// <returns>The finish icon.</returns>
	/// <param name="parentObj">Parent object.</param>
	/// <param name="type">Type.</param>
	protected GameObject setFinishIcon(GameObject parentObj, MARK_TYPE type, float posY)
	{
		//FarmStatusMarkのprefabを生成する
		GameObject icon = (GameObject)Instantiate(Resources.Load("prefabs/layers/layerFarm/parts/FarmStatusMark"));
		icon.transform.parent = parentObj.transform;
		
		icon.transform.localPosition = new Vector3( 0, posY, -10 );
		icon.transform.localEulerAngles = new Vector3( 0, 0, 0);
		icon.transform.localScale = new Vector3(1,1,1);
		
		string imageName = string.Empty;
		
		// All three rest types share the RestLong sprite, so the button setup below treats them
		// alike.
		switch(type)
		{
		case MARK_TYPE.TRAINING:
			imageName = "FarmStatusMarkTraining";
			break;
		case MARK_TYPE.RACE:
			imageName = "FarmStatusMarkRace";
			break;
		case MARK_TYPE.REST_NOW:
			imageName = "FarmStatusMarkRestLong";
			break;
		case MARK_TYPE.REST_AFTER_1:
			imageName = "FarmStatusMarkRestLong";
			break;
		case MARK_TYPE.REST_AFTER_2:
			imageName = "FarmStatusMarkRestLong";
			break;
		}
		
		NGUISupport.changeSpriteImage(icon.transform.Find("FarmStatusMark").gameObject, imageName, null);
		
		//マークがRestLong=休養スプライト（休養中）の場合のボタン設定
		if(imageName == "FarmStatusMarkRestLong")
		{
			// Rest marks stay tappable: this button's message is sent to pushButtonMark on this
			// object.
			GameObject buttonObj = icon.transform.Find ("Button").gameObject;
			UIButtonMessage uiButton = buttonObj.GetComponent<UIButtonMessage>();
			uiButton.target = base.gameObject;
			uiButton.functionName = "pushButtonMark";
		}
		else
		{
			//休養中でなければ休養スプライトを削除しておく。
			GameObject gameObjRestSale = icon.transform.Find ("Sprite (FarmStatusMarkRestSale)").gameObject;
			Destroy(gameObjRestSale);
		}

		return icon;
	}

	/// <summary>
	/// Starts the sell chain: a price request, then recvPrice shows the price,
	/// sellConfirmationCallBackFunc sends the sale on YES, and recvSell tells the farm layer to go
	/// back.
	/// </summary>
	public void sellDialog()
	{
		HttpConnectionSellPrice script = new HttpConnectionSellPrice();
		script.initSendData(horseInfo.Status.Id);
		HttpConnection.CallBack func = recvPrice;
		LayerConnection.ConnectionStart(script, func);
	}
	
	private void recvPrice(HttpConnectionScriptBase script)
	{
		// The price is formatted by getShellString and shown in an OK-style dialog whose callback
		// is sellConfirmationCallBackFunc.
		HttpConnectionSellPrice scriptReal = (HttpConnectionSellPrice)script;

		if (scriptReal != null)
		{
			//売却ダイアログ生成
			string priceString = UtilityProject.getShellString(scriptReal.price, true);
			GameObject dialogObj = Dialog.start(gameObject, -100, Dialog.STYLE.OK, horseInfo.Status.Name + "を\n" + priceString + "で売却しました。",
			                                    "sellConfirmationCallBackFunc");
			dialogObj.transform.localPosition = new Vector3(0, 64, -100);
		}
	}

	private void sellConfirmationCallBackFunc(Dialog.BUTTON ret)
	{
		// Only YES sends the sale request; any other button ends the chain with nothing sent.
		if (ret == Dialog.BUTTON.YES)
		{
			HttpConnectionSellHorse script = new HttpConnectionSellHorse();
			script.initSendData(horseInfo.Status.Id);
			HttpConnection.CallBack func = recvSell;
			LayerConnection.ConnectionStart(script, func);
		}
	}

	private void recvSell(HttpConnectionScriptBase script)
	{
		// Runs once the sale reply arrives, without reading its content.
		farmObj.SendMessage("pushButtonBack");
	}
	
	/// <summary>
	/// 左移動ボタンが押された時に呼び出される
	/// </summary>

	public void pushButtonL()
	{
		//タッチ無視タイマー
		if ( touchIgnoreTime == 0 )
		{
			// Taps during the ignore window are dropped, not queued.
			farmObj.SendMessage("pushStatusArrowL");
		}
	}
	/// <summary>
	/// 右移動ボタンが押された時に呼び出される
	/// </summary>
	public void pushButtonR()
	{
		//タッチ無視タイマー
		if ( touchIgnoreTime == 0 )
		{
			farmObj.SendMessage("pushStatusArrowR");
		}
	}

	/// <summary>
	/// 次週確認ダイアログ用コールバック
	/// </summary>
	/// <param name="type">Type.</param>
	private void callBackCheckNextWeek(Dialog.BUTTON type)
	{
		// sendNextWeekCount is passed as the SendMessage argument to the farm layer.
		if(type == Dialog.BUTTON.YES)
		{
			//次週送りの処理実行
			farmObj.SendMessage("sendNextWeek",sendNextWeekCount);
		}
	}
}
