/*
 * Stages one horse-training run. It builds the course or pool model, places the player horse and
 * an optional partner horse on a course, aims the shared camera, moves the horses frame by frame,
 * and restores cameras and sound when destroyed. Awake creates the status window and Start moves
 * the audio listener to the training camera. A caller then supplies harness colors, calls
 * readyTraining, and later calls beginTraining and createTrainingInformation. readyTraining runs
 * setCourseModel, setHorses and setCamera in that order, because the camera setup reads the
 * horses, gate and pool horse that setHorses fills in. beginTraining sets trainingInProgress,
 * which lets Update move the horses.
 */
using UnityEngine;
using System.Collections;

public class TrainingRun : MonoBehaviour
{
	#region public
	/// <summary>
	/// Assigned twice: in Start from the "trainingSelect" object and in readyTraining from its
	/// argument. Whichever runs last is the one setHorses reads data.status from.
	/// </summary>
	public TrainingSelectData data;		// master要素が持ってるメンバ
	public string settingsObject;		// 調教設定オブジェクト

	/// <summary>
	/// Holds one of the TRAINING_TYPE_* values 0 to 5. It selects the course model, horses, camera
	/// setup and the stop rules used in Update.
	/// </summary>
	public int trainingType; 			// 調教の種類：芝、ダート、ハンロ、ゲート、プール等
	/// <summary>
	/// Holds 0 to 4 after readyTraining, which derives it from the horse's mentality rather than
	/// from the slider argument.
	/// </summary>
	public int trainingStrength;		// 調教の強さ：弱、中、強
	public int trainingVigor;		 	// 調教の体力：速く、普通、まとめて
	#endregion

	#region private
	/// <summary>
	/// Stays null in pool training, because setHorses only looks up trainingHorse1 for the other
	/// types.
	/// </summary>
	private RaceHorse playerHorse;	// プレイヤーの馬
	private RaceHorse opponentHorse;	// 対戦相手の馬
	/// <summary>
	/// Used only in pool training; it is positioned in setHorses and then targeted by the camera in
	/// setCamera.
	/// </summary>
	private GameObject poolHorse;

	private SuperCamera superCamera;
	/// <summary>
	/// Points read from the chosen VectorCourse. The same array is handed to both horses, and
	/// setGate uses row 0, columns 0 and 1, as the gate's x and z.
	/// </summary>
	private float[,] course;	// 調教しているコース。本来となコースが使われる

	/// <summary>
	/// Set true by beginTraining and false once the player horse's self object is gone. Update
	/// moves the horses only while it is true.
	/// </summary>
	private bool trainingInProgress = false;	// 調教中

	/// <summary>
	/// Non-null only in gate training, since setGate is the only place it is assigned. Update uses
	/// it to pick the gate camera-release distance.
	/// </summary>
	private GameObject gate;	// ゲート

	/// <summary>
	/// Rendering on this camera is switched off in setCamera and switched back on in OnDestroy.
	/// </summary>
	private GameObject NGUICam3D;	// カメラの制御
	private GameObject trainingCourseModel;	// コースモデル
	/// <summary>
	/// Value 1 means a partner horse runs alongside. It is forced to 0 for pool training in
	/// setHorses and for gate training in setStrengthLevels.
	/// </summary>
	private int trainingWithFriend;	// 相手を連れて調教している
	/// <summary>
	/// Starts at 0 and grows by baseIncVal each hanro frame until it reaches about 0.0255, which
	/// takes roughly 51 frames (0.0005 × 51). After that, each horse's y rises by about 0.0255 per
	/// frame.
	/// </summary>
	private float groundIncrement;	// ハンロの傾斜値

	private GameObject statusPane;	// パネル調教情報

	// base情報開始
	// プレイヤーの勝負服
	private int playerUniformType;
	private int playerUniformColor;
	private int playerUniformPatternColor;
	private int playerUniformHelmetColor;

	// プレイヤーの頭装備
	private int playerHoodColor;

	// プレイヤーの足装備
	private int playerShadowrollColor;
	private int playerBandageColor;

	// 対戦相手の勝負服
	private int opponentUniformType;
	private int opponentUniformColor;
	private int opponentUniformPatternColor;
	private int opponentUniformHelmetColor;

	// 対戦相手の頭装備
	private int opponentHoodColor;

	// 対戦相手の足装備
	private int opponentShadowrollColor;
	private int opponentBandageColor;
	private int opponentHairColor;

	// 対戦相手のマーク
	private int opponentHeadWhitespot;
	private int opponentLegWhitespotFL;
	private int opponentLegWhitespotFR;
	private int opponentLegWhitespotBL;
	private int opponentLegWhitespotBR;
	// base情報終了

	#endregion

	#region 定数
	private const int TRAINING_TYPE_GRASS = 0;
	/// <summary>
	/// Together with GRASS, these six values are the only types the switches below recognize. Any
	/// other value falls through to grass-course defaults in setHorses.
	/// </summary>
	private const int TRAINING_TYPE_DIRT = 1;
	private const int TRAINING_TYPE_WOODCHIP = 2;
	private const int TRAINING_TYPE_HANROU = 3;
	private const int TRAINING_TYPE_GATE = 4;
	private const int TRAINING_TYPE_POOL = 5;

	/// <summary>
	/// Each step away from AVERAGE shifts the player horse's maxSpeed by 0.007 in
	/// setStrengthLevels, so WEAK is -0.014 and POWERFUL is +0.014.
	/// </summary>
	private const int TRAINING_STRENGTH_WEAK = 0;		// 弱
	private const int TRAINING_STRENGTH_MEDIOCRE = 1;	// やや弱
	private const int TRAINING_STRENGTH_AVERAGE = 2;		// 普通
	private const int TRAINING_STRENGTH_STRONG = 3;		// やや強
	private const int TRAINING_STRENGTH_POWERFUL = 4;	// 強

	/// <summary>
	/// The vigor chooses both the base maxSpeed (.5, .65, .7) and the running animation clip
	/// started in beginTraining.
	/// </summary>
	private const int TRAINING_VIGOR_LOW = 0;	// 速く
	private const int TRAINING_VIGOR_MEDIUM = 1;	// 普通に
	private const int TRAINING_VIGOR_HIGH = 2;	// まとめて

	/// <summary>
	/// Used as lengthToRun for the horses and as the distance past which Update releases the
	/// camera.
	/// </summary>
	private const float TRAINING_LENGTH_COURSE = 130f;	// 調教コースの長さ
	private const float TRAINING_LENGTH_GATE = 30f;		// ゲートの長さ
	private const float TRAINING_LENGTH_HANROU = 120f;	// ハンローの長さ

	/// <summary>
	/// Each block of four constants feeds zoom, startZoom, endZoom, zoomDelay and zoomTime in
	/// setCamera for one kind of training, despite the per-line labels.
	/// </summary>
	private const float TRAINING_RUN_START_ZOOM = 40f;		// ズームの開始距離：芝、ダート、ウッドチップコース
	private const float TRAINING_RUN_END_ZOOM = 60f;			// ズームの開始距離：芝、ダート、ウッドチップコース
	private const float TRAINING_RUN_ZOOM_DELAY = 2f;		// ズームの開始距離：芝、ダート、ウッドチップコース
	private const float TRAINING_RUN_ZOOM_TIME = 2f;			// ズームの開始距離：芝、ダート、ウッドチップコース
	private const float TRAINING_HANROU_START_ZOOM = 2f;		// ズームの開始距離：ハンロ
	private const float TRAINING_HANROU_END_ZOOM = 10f;		// ズームの開始距離：ハンロ
	private const float TRAINING_HANROU_ZOOM_DELAY = 0f;		// ズームの開始距離：ハンロ
	private const float TRAINING_HANROU_ZOOM_TIME = 5f;		// ズームの開始距離：ハンロ
	private const float TRAINING_GATE_START_ZOOM = 80f;		// ズームの開始距離：ゲート
	private const float TRAINING_GATE_END_ZOOM = 80f;		// ズームの開始距離：ゲート
	private const float TRAINING_GATE_ZOOM_DELAY = 1f;		// ズームの開始距離：ゲート
	private const float TRAINING_GATE_ZOOM_TIME = 8f;		// ズームの開始距離：ゲート
	private const float TRAINING_POOL_START_ZOOM = 30f;		// ズームの開始距離：プール
	private const float TRAINING_POOL_END_ZOOM = 40f;		// ズームの開始距離：プール
	private const float TRAINING_POOL_ZOOM_DELAY = 0f;		// ズームの開始距離：プール
	private const float TRAINING_POOL_ZOOM_TIME = 5f;		// ズームの開始距離：プール

	/// <summary>
	/// Per-frame step added to groundIncrement on the hanro slope.
	/// </summary>
	private float baseIncVal = 0.0005f;


	#endregion

	#region Unity関数

	/*
	// 最初に1度だけ呼ばれる、シーンを作ったらすぐに使いたいものを記述する。コンストラクタ的な
	*/
	void Awake()
	{
		// Loads the status window prefab from Resources and hangs it under the 2D camera's top
		// anchor. createTrainingInformation later moves it up from y -230 to y -50.
		statusPane = (GameObject)Instantiate(Resources.Load("prefabs/training/ui/statusWindow"));
		statusPane.name = "statusWindow";
		statusPane.transform.parent = GameObject.Find("Camera(2D)/Anchor(Up)").transform;
		// Position and scale are set after parenting because assigning transform.parent keeps the
		// world transform; the local values would otherwise carry over from the prefab's world
		// placement.
		statusPane.transform.localPosition = new Vector3(0f, -230f, 0f);
		statusPane.transform.localScale = Vector3.one;
	}

	// フレーム開始時に呼ばれる
	void Start()
	{
		// Movement, slope height and zoom in Update all advance by fixed amounts per frame, so
		// this frame rate sets how fast a run plays out in real time.
		Application.targetFrameRate = 30;

		GameObject worldObj = GameObject.Find ("World");
		if (worldObj != null)
		{
			gameObject.transform.parent = worldObj.transform;
		}

		// Overwrites any data assigned before Start with the TrainingSelectData on the
		// "trainingSelect" object.
		data = GameObject.Find ("trainingSelect").GetComponent<TrainingSelectData>();

		GameObject mainCamera3D = GameObject.Find("Camera(3D)");
		if (mainCamera3D != null)
		{
			// オーディオリスナーは乗り換え
			mainCamera3D.GetComponent<AudioListener>().enabled = false;
		}

		// Adding a listener to the training camera while the 3D camera's listener is off keeps a
		// single active listener. OnDestroy reverses both steps.
		GameObject mainCamera = GameObject.Find ("Main Camera");
		if (mainCamera != null)
		{
			mainCamera.AddComponent<AudioListener>();
		}
	}

	// 毎フレーム呼ばれる
	void Update()
	{
		// ゲートに到達したら終わり
		// 動いてないかぶのについてくるので終了時に馬を消すとかぶも消える
		if(trainingType == TRAINING_TYPE_GATE && playerHorse.distanceTravelled > 30 + 70)
		{
			return;
		}

		// Pool training is excluded because it has no RaceHorse to move; the pool horse only plays
		// an animation set up in setHorses.
		if(trainingInProgress && trainingType != TRAINING_TYPE_POOL)	// 調教中
		{
			// プレイヤー馬が設定されている場合
			if(playerHorse != null)
			{
				// ハンロ以外なら坂に到達したら終わり
				if(trainingType != TRAINING_TYPE_HANROU)
				{
					// Horses on the flat courses stop at 140 units, while the camera lets go at
					// 130 below. The camera is therefore freed 10 units before the horses halt.
					// Hanro has no such stop.
					if(playerHorse.distanceTravelled > TRAINING_LENGTH_COURSE + 10)
					{
						return;
					}
				}

				// プレイヤー馬を移動させる
				playerHorse.move(1f);

				// プレイヤー馬を削除した場合、調教終了
				if(playerHorse.self == null)
				{
					trainingInProgress = false;
				}
			}

			// 相手馬を移動させる
			if(opponentHorse != null)
			{
				opponentHorse.move(1f);
			}

			if(trainingType == TRAINING_TYPE_HANROU)
			{
				// Starting from TRAINING_HANROU_START_ZOOM of 2, adding 0.0245 per frame reaches
				// the cap of 20 after about 735 frames, roughly 24.5 seconds at 30 fps.
				float camIncVal = 0.0245f;

				// 上り坂に対してモデルを傾ける
				if (groundIncrement < 0.0255f)
				{
					groundIncrement += baseIncVal;
				}
				// プレイヤー
				if(playerHorse != null)
				{
				playerHorse.y += groundIncrement;	// 下手坂じゃない場合のやつ
					if(superCamera && superCamera.zoom < 20)
					{
						superCamera.zoom += camIncVal;
					}
				}
				// 相手
				if(opponentHorse != null)
				{
					opponentHorse.y += groundIncrement;	// 下手坂じゃない場合のやつ
				}

				//120かそれ付近でカメラ固定解除
				if(playerHorse.distanceTravelled > TRAINING_LENGTH_HANROU)
				{
					superCamera.targetObject = null;
					superCamera.stickToObject = false;
				}
			}
			else if(gate != null)
			{
				// ３ｍ進んだらカメラ停止
				if(playerHorse.distanceTravelled > 30f)
				{
					superCamera.targetObject = null;
					superCamera.stickToObject = false;
				}
			}
			else
			{
				// Grass, dirt and woodchip runs free the camera past 130 units
				// (TRAINING_LENGTH_COURSE).
				if(playerHorse.distanceTravelled > TRAINING_LENGTH_COURSE)
				{
					superCamera.targetObject = null;
					superCamera.stickToObject = false;
				}
			}
		}
	}

	// 破棄する時に呼ばれる
	void OnDestroy()
	{
		// 調教情報ステータスを削除
		if(statusPane != null)
		{
			Destroy(statusPane);
		}

		// 3Dカメラのレンダリングを有効にして終了
		if(NGUICam3D != null)
		{
			NGUICam3D.GetComponent<Camera>().enabled = true;
		}
		// カメラ設定を戻して終了
		if(superCamera != null)
		{
			// Undoes the targets, zoom and other settings that setCamera applied to the shared
			// SuperCamera.
			superCamera.restoreDefaults ();
		}
		// プールだったらSEを止める
		if(trainingType == TRAINING_TYPE_POOL)
		{
			// Stops the pool environment sound that beginTraining started, passing 0.5f.
			SoundManager.stopEnv(SoundManager.ENV.TRAINING_POOL, 0.5f);
		}

		// 調教カメラを削除
		Destroy(GameObject.Find("Main Camera"));

		// 見た目用カメラのオーディオリスナーを有効にして終了
		GameObject mainCamera3D = GameObject.Find("Camera(3D)");
		if (mainCamera3D != null)
		{
			mainCamera3D.GetComponent<AudioListener>().enabled = true;
		}

		// 調教カメラのオーディオリスナーを外す
		GameObject mainCamera = GameObject.Find("Main Camera");
		if (mainCamera != null)
		{
			Destroy(mainCamera.GetComponent<AudioListener>());
		}
	}
	#endregion Unity関数

	#region public関数
	/*
	// 調教を準備する
	*/
	public void readyTraining (int tType, int tStrength, int tVigor, int tWithFriend, TrainingSelectData data)
	{
		// 馬の心情の値を、強さのスライダーの代わりに使用する
		// データを設定
		this.data = data;

		// 馬の心情の値から、強さのスライダーを設定する
		int myd_mental = data.status.Mentality;
		// Maps mentality in pairs onto the five strength levels: 0–2 give 0, 3–4 give 1, 5–6 give
		// 2, 7–8 give 3, and 9–10 give 4. For example, mentality 6 gives AVERAGE, which leaves
		// maxSpeed unchanged. Values outside 0–10 keep the tStrength argument.
		switch(myd_mental)
		{
		case 0:
			tStrength = 0;
			break;

		case 1:
			tStrength = 0;
			break;

		case 2:
			tStrength = 0;
			break;

		case 3:
			tStrength = 1;
			break;

		case 4:
			tStrength = 1;
			break;

		case 5:
			tStrength = 2;
			break;

		case 6:
			tStrength = 2;
			break;

		case 7:
			tStrength = 3;
			break;

		case 8:
			tStrength = 3;
			break;

		case 9:
			tStrength = 4;
			break;

		case 10:
			tStrength = 4;
			break;
		}

		// 引数を保持する
		trainingType = tType;
		// Fields are stored before the setup calls below, since every one of those calls branches
		// on trainingType or trainingWithFriend.
		trainingStrength = tStrength;
		trainingVigor = tVigor;
		trainingWithFriend = tWithFriend;

		// コースのモデルを準備する
		setCourseModel ();
		// 馬たちを用意する
		setHorses ();
		// カメラを用意する
		setCamera ();

		// 地面の情報を渡す
		int groundType = 0;
		// Dirt and woodchip share ground type 1, the pool uses 2, and grass, hanro and gate use 0.
		// Types outside these cases keep 0.
		switch(trainingType)
		{
		case TRAINING_TYPE_DIRT:
			groundType = 1;
			break;
		case TRAINING_TYPE_GRASS:
			groundType = 0;
			break;
		case TRAINING_TYPE_WOODCHIP:
			groundType = 1;
			break;
		case TRAINING_TYPE_HANROU:
			groundType = 0;
			break;
		case TRAINING_TYPE_GATE:
			groundType = 0;
			break;
		case TRAINING_TYPE_POOL:
			groundType = 2;
			break;
		}

		// 地面の種類を渡す
		// プレイヤー
		if(playerHorse != null)
		{
			// Handed to each horse's TrainingAnimation component. Only horses that setHorses kept
			// as RaceHorses receive it.
			TrainingAnimation trainingAnimation = playerHorse.modelHorse.GetComponent<TrainingAnimation>();
			trainingAnimation.groundType = groundType;
		}
		// 相手
		if(opponentHorse != null)
		{
			TrainingAnimation trainingAnimation = opponentHorse.modelHorse.GetComponent<TrainingAnimation>();
			trainingAnimation.groundType = groundType;
		}
	}

	/*
	// 調教を開始する
	*/
	public void beginTraining (int tType, int tStrength, int tVigor, int tWithFriend, TrainingSelectData data)
	{
		// Setting this flag is what makes Update start moving the horses. Before it, they sit in
		// the gate-in clip that setHorses started.
		trainingInProgress = true;

		if(playerHorse != null)
		{
			// 体力の使い方を渡す
			playerHorse.modelHorse.GetComponent<TrainingAnimation>().tVigor = tVigor;
		}
		if(opponentHorse != null)
		{
			opponentHorse.modelHorse.GetComponent<TrainingAnimation>().tVigor = tVigor;
		}

		// 強さも速さに反映させる
		if(tVigor == TRAINING_VIGOR_LOW)
		{
			if(playerHorse != null)
			{
				playerHorse.modelHorse.GetComponent<TrainingAnimation>().initialize("horseJockeyRun", 1f, 0);
			}
			if(opponentHorse != null)
			{
				opponentHorse.modelHorse.GetComponent<TrainingAnimation>().initialize("horseJockeyRun", 1f, 0.25f);
			}
		}
		else if(tVigor == TRAINING_VIGOR_MEDIUM) // 普通
		{
			if(playerHorse != null)
			{
				playerHorse.modelHorse.GetComponent<TrainingAnimation>().initialize("horseJockeySpurt", 1f, 0);
			}
			if(opponentHorse != null)
			{
				opponentHorse.modelHorse.GetComponent<TrainingAnimation>().initialize("horseJockeySpurt", 1f, 0.25f);
			}
		}
		else if(tVigor == TRAINING_VIGOR_HIGH) // まとめて
		{
			if(playerHorse != null)
			{
				playerHorse.modelHorse.GetComponent<TrainingAnimation>().initialize("horseJockeySpurtMutiHard", 1f, 0);
			}
			if(opponentHorse != null)
			{
				opponentHorse.modelHorse.GetComponent<TrainingAnimation>().initialize("horseJockeySpurtMutiHard", 1f, 0.25f);
			}
		}

		// ゲートのアニメーション
		if(gate != null)
		{
			// Only gate training reaches this, because gate is assigned in setGate alone.
			gate.GetComponent<Animation>().Play ("gateJapanOpen");
			SoundManager.playSe(SoundManager.SE.GATE_OPEN);
		}

		// プールのSE鳴らす
		if(trainingType == TRAINING_TYPE_POOL)
		{
			// Pool runs start the looping environment sound here. OnDestroy stops it.
			SoundManager.playEnv(SoundManager.ENV.TRAINING_POOL, 0f);
			SoundManager.playSe(SoundManager.SE.HORSE_BREATH);
		}

		// 調教情報パネルに情報を渡す
		if(statusPane != null)
		{
			statusPane.GetComponent<TrainingPaneStatus>().updateForRun ();
		}
	}

	/*
	// 調教結果を表示する
	*/
	public void createTrainingInformation (
		int tType, int tVigor, int tWithFriend, Hashtable trainingDataArray,
		int[,] arrowArray, 				// 矢印データ
		int opponentAfterSpeed, int opponentAfterStamina, int opponentAfterAccelerate,
		int opponentAfterSpirit, int opponentAfterTemperament, int opponentAfterGate  // 友の調教の結果
		)
	{
		// Lifts the status window from its Awake position of y -230 to y -50. It then turns on
		// runOneByOne on its TrainingPaneStatus.
		statusPane.transform.localPosition = new Vector3(0f, -50f, 0f);

		TrainingPaneStatus paneStatus = this.statusPane.GetComponent<TrainingPaneStatus>();
		paneStatus.runOneByOne = true;
	}
	#endregion public関数

	#region private関数
	/*
	// コース情報を用意する
	*/
	void setCourseModel ()
	{
		// The pool and the hanro each have their own model and lightmap. Every other type, gate
		// included, shares the course model and the "TrainingCourse" lightmap.
		if(trainingType == TRAINING_TYPE_POOL)
		{
			trainingCourseModel = (GameObject)Instantiate (Resources.Load ("prefabs/training/trainingPool"));
		}
		else if(trainingType == TRAINING_TYPE_HANROU)
		{
			trainingCourseModel = (GameObject)Instantiate (Resources.Load ("prefabs/training/trainingModelHanro"));
			LightmapSupport.ChangeLightmap("TrainingHanro");
		}
		else
		{
			trainingCourseModel = (GameObject)Instantiate (Resources.Load ("prefabs/training/trainingModelCourse"));
			LightmapSupport.ChangeLightmap("TrainingCourse");
		}
		// Sky and model are attached under this object, so they are destroyed together with it.
		Sky.CreateSky (trainingCourseModel.transform, Sky.Wether.Sunny, false);
		trainingCourseModel.transform.parent = this.gameObject.transform;
	}

	/*
	// 調教の種類に合わせて馬を用意する
	*/
	void setHorses ()
	{
		// 足の幅
		float legRange = 2f;
		// 初期角度
		float initialRotation = -90f;
		// 進む距離
		float distLength = 190f;
		// 調教の種類毎にコート名
		string courseName = "trainingCourseGrass";
		// ゲートがあるかないか
		bool gateUp = false;

		// Every non-pool run drives trainingHorse1 and removes the pool horse. Pool runs do the
		// reverse inside the switch.
		if(trainingType != TRAINING_TYPE_POOL)
		{
			// プレイヤーの馬
			playerHorse = GameObject.Find("trainingHorse1").GetComponent<RaceHorse>();

			// プールが不要なので削除
			Destroy(GameObject.Find("trainingPoolHorse"));

		}
		// 調教の種類ごとに変数を変更
		switch(trainingType)
		{
		// Every recognized type overwrites distLength, so its default of 190 only survives for an
		// unrecognized trainingType.
		case TRAINING_TYPE_GRASS: // 草地調教
			distLength = TRAINING_LENGTH_COURSE;
			courseName = "trainingCourseGrass";
			break;

		case TRAINING_TYPE_DIRT:	// ダート調教
			distLength = TRAINING_LENGTH_COURSE;
			courseName = "trainingCourseDirt";
			break;

		case TRAINING_TYPE_WOODCHIP:	// ウッドチップ調教
			distLength = TRAINING_LENGTH_COURSE;
			courseName = "trainingCourseWoodChip";
			break;

		case TRAINING_TYPE_HANROU:	// 直線調教
			distLength = TRAINING_LENGTH_HANROU;
			courseName = "trainingCourseHanrou";
			// The hanro faces the opposite way (+90 instead of -90), and its partner horse is
			// removed when running solo.
			initialRotation = 90f;

			// 友調教じゃなかったら相手馬を削除する
			if(trainingWithFriend == 0)
			{
				Destroy(GameObject.Find("trainingHorse2"));
			}
			break;

		case TRAINING_TYPE_GATE: // ゲートインステ調教
			distLength = TRAINING_LENGTH_GATE;
			courseName = "trainingCourseGrass";
			gateUp = true;
			break;

		case TRAINING_TYPE_POOL:	// プールイン
			trainingWithFriend = 0;

			// 自分自身の馬を取る
			this.poolHorse = GameObject.Find("trainingPoolHorse");
			// 座標を設定
			if(this.poolHorse != null)
			{
				poolHorse.transform.position = new Vector3(1f, -1.4f, 0f);

				// Places the pool horse at a fixed spot and calls kakari(0.6f) on its animation.
				poolHorse.GetComponent<TrainingAnimation>().kakari(0.6f);
			}

			// プレイヤーの馬と相手の馬を非表示
			Destroy(GameObject.Find("trainingHorse1"));
			Destroy(GameObject.Find("trainingHorse2"));

			// プールデータの装備馬
			GameObject poolHorseObject = transform.Find ("trainingPoolHorse").gameObject;
			// 装備を変更
			if(poolHorseObject != null)
			{
				// 馬データを反映
				HorseBase horseBase = HorseBase.setHorse<HorseBase> (data.status, poolHorseObject);

				// ゼッケン色
				horseBase.setMaterialAdultZekken (1, 1);
				// めんこ色とシャドーロール色
				horseBase.setMaterialAdultMenkoWithShadowRoll (playerHoodColor, playerShadowrollColor);
				// 脚の包帯色と、体色と、めんこ色を合わせる
				horseBase.setMaterialAdultBodyWithBandage (data.status.hairColor, playerBandageColor, playerHoodColor);
				// たてがみ、尻尾、足、顔の色
				horseBase.setMaterialAdultMark (data.status.headWhitespot,
					data.status.legWhitespotFR, data.status.legWhitespotFL,
					data.status.legWhitespotBR, data.status.legWhitespotBL);
			}
			// Returning here leaves course, opponentHorse and the strength settings untouched, so
			// pool training has no course path and no maxSpeed values.
			return;
		}

		// プレイヤー馬までのコースを取る
		if(trainingWithFriend == 1)
		{
			// The opponent is only looked up when running with a partner. With no partner,
			// opponentHorse stays null and Update moves the player alone.
			if(trainingType != TRAINING_TYPE_POOL)
			{
				// 相手の馬
				opponentHorse = GameObject.Find("trainingHorse2").GetComponent<RaceHorse>();
			}
		}
		// The VectorCourse is enabled before its Container.Points are read; both horses then share
		// the same array.
		GameObject.Find(courseName).GetComponent<VectorCourse> ().enabled = true;
		course = GameObject.Find(courseName).GetComponent<VectorCourse>().Container.Points;

		// ゲートが上がっている
		if(gateUp)
		{
			// Must run after course is filled, because setGate places the gate at course row 0.
			setGate ();
		}

		// プレイヤー馬
		if(playerHorse != null)
		{
			// 新コース情報を渡してリセットする
			playerHorse.isTraining = true;
			// All course settings are assigned before reset(). The gate-in clip is started after
			// it, and beginTraining replaces that clip later.
			playerHorse.slotSpacing = legRange;
			playerHorse.inverse = true;
			playerHorse.course = course;
			playerHorse.initialRotation = initialRotation;
			// The player is horse number 1 and the opponent is 0.
			playerHorse.horseNumber = 1;
			playerHorse.lengthToRun = distLength;
			playerHorse.reset ();
			// 最初の挙動
			playerHorse.autoRotateToPoint = false;
			playerHorse.modelHorse.GetComponent<TrainingAnimation>().initialize("horseJockeyGatein", 1f, 0);

			// 装備を調整
			GameObject horseJockey = transform.Find ("trainingHorse1/horseModel/horseJockey").gameObject;
			// Hair and markings come from the player's data.status; harness and uniform colors
			// come from the fields set by setPlayerHarnessInfo.
			if(horseJockey != null && data.status != null)
			{
				// 馬データを反映
				HorseBase horseBase = HorseBase.setHorse<HorseBase> (data.status, horseJockey);

				// めんこ色とシャドーロール色
				horseBase.setMaterialMenkoWithShadowRoll (playerHoodColor, playerShadowrollColor);
				// 脚の包帯色と、体色と、めんこ色を合わせる
				horseBase.setMaterialBodyWithBandage (data.status.hairColor, playerBandageColor, playerHoodColor);
				// 勝負服（服の種類と、服の紋様色）
				horseBase.setMaterialDressDesignWithDressPattern (playerUniformType, playerUniformPatternColor);
				// 勝負服（ヘルメットと、ヘルメットの縁の色）
				horseBase.setMaterialHelmetWithDressColor (playerUniformHelmetColor, playerUniformColor);
				// マーキング
				horseBase.setMaterialMark (data.status.headWhitespot,
					data.status.legWhitespotFR, data.status.legWhitespotFL,
					data.status.legWhitespotBR, data.status.legWhitespotBL);
			}
		}

		// 相手馬
		if(opponentHorse != null)
		{
			// 新コース情報を渡してリセットする
			opponentHorse.isTraining = true;
			opponentHorse.slotSpacing = legRange;
			opponentHorse.inverse = true;
			opponentHorse.course = course;
			opponentHorse.initialRotation = initialRotation;
			opponentHorse.horseNumber = 0;
			opponentHorse.lengthToRun = distLength;
			opponentHorse.reset ();
			// 最初の挙動
			opponentHorse.autoRotateToPoint = false;
			opponentHorse.modelHorse.GetComponent<TrainingAnimation>().initialize("horseJockeyGatein", 1f, 0f);

			// 装備を調整
			GameObject horseJockey = transform.Find ("trainingHorse2/horseModel/horseJockey").gameObject;
			// The opponent gets a freshly built STATUS. Every color and marking comes from the
			// fields set by setOpponentHarnessInfo.
			if(horseJockey != null)
			{
				// 馬データを作成
				HorseBase.STATUS status = new HorseBase.STATUS ();

				// 馬データを反映
				HorseBase horseBase = HorseBase.setHorse<HorseBase> (status, horseJockey);

				// めんこ色とシャドーロール色
				horseBase.setMaterialMenkoWithShadowRoll (opponentHoodColor, opponentShadowrollColor);
				// 脚の包帯色と、体色と、めんこ色を合わせる
				horseBase.setMaterialBodyWithBandage (opponentHairColor, opponentBandageColor, opponentHoodColor);
				// 勝負服（服の種類と、服の紋様色）
				horseBase.setMaterialDressDesignWithDressPattern (opponentUniformType, opponentUniformPatternColor);
				// 勝負服（ヘルメットと、ヘルメットの縁の色）
				horseBase.setMaterialHelmetWithDressColor (opponentUniformHelmetColor, opponentUniformColor);
				// マーキング
				horseBase.setMaterialMark (opponentHeadWhitespot,
					opponentLegWhitespotFR, opponentLegWhitespotFL,
					opponentLegWhitespotBR, opponentLegWhitespotBL);
			}
		}

		// 調教の強さを適用する
		setStrengthLevels ();

		// ハンロはちょっと高さを調整
		if(trainingType == TRAINING_TYPE_HANROU)
		{
			// Hanro horses start at height 18. Update then adds groundIncrement to this height
			// every frame.
			playerHorse.y = 18f;
			if(opponentHorse != null)
			{
				opponentHorse.y = 18f;
			}
		}
	}

	/*
	// カメラ情報を用意する
	*/
	void setCamera()
	{
		// カメラを取ってくる
		superCamera = Camera.main.GetComponent<SuperCamera>();

		// 3Dカメラを取ってきて非表示に
		NGUICam3D = GameObject.Find("Camera(3D)");
		if(NGUICam3D != null)
		{
			// Hidden so only the training camera renders. OnDestroy turns it back on.
			NGUICam3D.GetComponent<Camera>().enabled = false;
		}

		if(playerHorse != null)
		{
			// ハンロカメラ
			if(trainingType == TRAINING_TYPE_HANROU)
			{
				superCamera.transform.position = new Vector3(2.5f, 24.5f, -677f);
				// The hanro camera sits at a fixed position and aims one unit along +x from the
				// player horse. It zooms from 2 toward 10, and Update also raises the zoom per
				// frame.
				superCamera.targetPoint = new Vector3(playerHorse.x + 1f, playerHorse.y, playerHorse.z);
				superCamera.zoom = TRAINING_HANROU_START_ZOOM;
				superCamera.startZoom = TRAINING_HANROU_START_ZOOM;
				superCamera.endZoom = TRAINING_HANROU_END_ZOOM;
				superCamera.zoomDelay = TRAINING_HANROU_ZOOM_DELAY;
				superCamera.zoomTime = TRAINING_HANROU_ZOOM_TIME;				// ズームアウトの速さ
			}
			// ゲートインカメラ
			else if(trainingType == TRAINING_TYPE_GATE)
			{
				if(gate != null)
				{
					// The zoom of 85 is replaced by TRAINING_GATE_START_ZOOM (80) a few lines
					// later. The camera is fixed in place, follows the horse's transform, and is
					// first turned to look 3 units above the horse.
					superCamera.zoom = 85;
					superCamera.transform.position = new Vector3(233.3544f, 2.450259f, -55.02161f);
					superCamera.targetObject = playerHorse.transform;
					superCamera.lookSpeed = 0.3f;
					superCamera.lookOffset.y = 2f;
					superCamera.transform.LookAt(new Vector3(playerHorse.transform.position.x, playerHorse.transform.position.y + 3f, playerHorse.transform.position.z));
					superCamera.zoom = TRAINING_GATE_START_ZOOM;
					superCamera.startZoom = TRAINING_GATE_START_ZOOM;
					superCamera.endZoom = TRAINING_GATE_END_ZOOM;
					superCamera.zoomDelay = TRAINING_GATE_ZOOM_DELAY;
					superCamera.zoomTime = TRAINING_GATE_ZOOM_TIME;
				}
			}
			// その他のカメラ
			else
			{
				if(trainingWithFriend == 1)
				{
					superCamera.targetObject = playerHorse.transform.Find("horseModel");
					superCamera.stickToObject = true;
					superCamera.stickyOrbit = -36;
					superCamera.stickyDistance = +8;
					superCamera.lookOffset = new Vector3(1f, 0f, 0f);
				}
				else
				{
					superCamera.targetObject = playerHorse.transform.Find("horseModel");
					superCamera.stickToObject = true;
					superCamera.stickyOrbit = -42;
					superCamera.stickyDistance = +7;
					superCamera.lookOffset = new Vector3(0f, 1f, 0);
				}

				superCamera.stickyHeight = 2.5f;

				superCamera.lookOffset.y = 1.2f;
				superCamera.strictMode = true;
				superCamera.snapToView = true;
				superCamera.zoom = TRAINING_RUN_START_ZOOM;
				superCamera.startZoom = TRAINING_RUN_START_ZOOM;
				superCamera.endZoom = TRAINING_RUN_END_ZOOM;
				superCamera.zoomDelay = TRAINING_RUN_ZOOM_DELAY;
				superCamera.zoomTime = TRAINING_RUN_ZOOM_TIME;
			}
		}

		// プールカメラ
		if(trainingType == TRAINING_TYPE_POOL)
		{
			// Runs apart from the playerHorse check, since the player horse is null in pool
			// training. It depends on poolHorse having been found in setHorses.
			superCamera.transform.position = new Vector3(poolHorse.transform.position.x + 4f, 4f, poolHorse.transform.position.z + 3f);
			superCamera.targetObject = poolHorse.transform;
			superCamera.lookOffset.y = 1f;
			superCamera.zoom = TRAINING_POOL_START_ZOOM;
			superCamera.startZoom = TRAINING_POOL_START_ZOOM;
			superCamera.endZoom = TRAINING_POOL_END_ZOOM;
			superCamera.zoomDelay = TRAINING_POOL_ZOOM_DELAY;
			superCamera.zoomTime = TRAINING_POOL_ZOOM_TIME;
		}
	}

	/*
	// 地面や距離などから、馬の進む速さを調整する
	*/
	void setStrengthLevels()
	{
		// モデルの映像を使った調教の場合の再生速度
		float familySpeed = 1f;

		// 体力の使い方
		switch(trainingVigor)
		{
		// The base maxSpeed is .5, .65 or .7 by vigor. familySpeed stays 1 in every branch.
		case TRAINING_VIGOR_LOW:	// 体力残す
			playerHorse.maxSpeed = .5f;
			familySpeed = 1f;
			break;

		case TRAINING_VIGOR_MEDIUM:	// 普通
			playerHorse.maxSpeed = .65f;
			familySpeed = 1f;
			break;

		case TRAINING_VIGOR_HIGH:	// 体力使う
			playerHorse.maxSpeed = .7f;
			familySpeed = 1f;
			break;
		}

		// ゲートインなら友連れにしない
		if(trainingType == TRAINING_TYPE_GATE)
		{
			trainingWithFriend = 0;
		}
		// The partner copies the player's maxSpeed and speed before the strength offset is
		// applied, so only the player gets that offset.
		if(trainingWithFriend == 1 && opponentHorse != null)
		{
			// プレイヤー馬の速度と最高速を反映させる
			opponentHorse.maxSpeed = playerHorse.maxSpeed;
			opponentHorse.speed = playerHorse.speed;
		}

		// ハンロ調教
		float gLength = 0.5f;
		// The hanro overrides the vigor speed with 0.5 for both horses. For example, POWERFUL then
		// gives the player 0.514 while the partner stays at 0.5.
		if(trainingType == TRAINING_TYPE_HANROU)
		{
			playerHorse.maxSpeed = gLength;

			if(opponentHorse != null)
			{
				opponentHorse.maxSpeed = gLength;
			}

			familySpeed = 1f;
		}

		// 再生速度を調整
		playerHorse.modelHorse.GetComponent<TrainingAnimation>().Speed = familySpeed;
		if(opponentHorse != null)
		{
			opponentHorse.modelHorse.GetComponent<TrainingAnimation>().Speed = familySpeed;
		}

		// プレイヤー馬の速度と最高速を調整する
		switch(trainingStrength)
		{
		// Example: vigor MEDIUM (.65) with STRONG yields a player maxSpeed of .657.
		case TRAINING_STRENGTH_WEAK:
			setHorseMaxSpeed(playerHorse, -.014f);
			break;

		case TRAINING_STRENGTH_MEDIOCRE:
			setHorseMaxSpeed(playerHorse, -.007f);
			break;

		case TRAINING_STRENGTH_AVERAGE:
			setHorseMaxSpeed(playerHorse, 0);
			break;

		case TRAINING_STRENGTH_STRONG:
			setHorseMaxSpeed(playerHorse, +.007f);
			break;

		case TRAINING_STRENGTH_POWERFUL:
			setHorseMaxSpeed(playerHorse, +.014f);
			break;
		}
	}

	/*
	// ゲートを用意する
	*/
	void setGate ()
	{
		// ゲートを取ってくる
		gate = GameObject.Find("gateJapan");
		// Gate training is run solo: the opponent's self object is destroyed. The gate is placed
		// at the course's first point, with y 0 and 2 units added to z.
		if(playerHorse != null && gate != null)
		{
			// 相手を削除する
			if(opponentHorse != null && opponentHorse.self != null)
			{
				Destroy(opponentHorse.self);
			}
			// ゲートを調整
			Debug.Log(course[0,0] + ", " + course[0,1]);
			gate.transform.position = new Vector3(course[0,0], 0, course[0,1] + 2f);
		}
	}

	/*
	// 調教シーンを破棄する
	*/
	void destroyScene ()
	{
		// Asks the LayerTraining component on "layerTraining" to tear down the training scene.
		LayerTraining layerTraining = GameObject.Find("layerTraining").GetComponent<LayerTraining>();
		layerTraining.destroyTrainingScene();
	}

	void setHorseMaxSpeed(RaceHorse h, float s)
	{
		if(h != null)
		{
			// Adds the offset to maxSpeed; a null horse is skipped.
			h.maxSpeed += s;
		}
	}
	#endregion private関数

	#region OverrideMember
	/*
	// プレイヤー馬
	*/
	public void setPlayerHarnessInfo (
		int uniformType, int uniformColor, int uniformPatternColor, int uniformHelmetColor,
		int hoodColor,
		int shadowrollColor, int bandageColor)
	{
		// These fields are only read in setHorses, for the player jockey and the pool horse, so
		// they must be set before readyTraining to take effect.
		this.playerUniformType = uniformType;
		this.playerUniformColor = uniformColor;
		this.playerUniformPatternColor = uniformPatternColor;
		this.playerUniformHelmetColor = uniformHelmetColor;

		this.playerHoodColor = hoodColor;

		this.playerShadowrollColor = shadowrollColor;
		this.playerBandageColor = bandageColor;
	}

	/*
	// 相手馬
	*/
	public void setOpponentHarnessInfo (
		int uniformType, int uniformColor, int uniformPatternColor, int uniformHelmetColor,
		int hoodColor,
		int shadowrollColor, int bandageColor, int hairColor,
		int headWhitespot, int legWhitespotFL, int legWhitespotFR, int legWhitespotBL, int legWhitespotBR)
	{
		// Read in setHorses for the opponent's jockey. Unlike the player, the opponent's hair
		// color and markings come from here rather than from data.status.
		this.opponentUniformType = uniformType;
		this.opponentUniformColor = uniformColor;
		this.opponentUniformPatternColor = uniformPatternColor;
		this.opponentUniformHelmetColor = uniformHelmetColor;

		this.opponentHoodColor = hoodColor;

		this.opponentShadowrollColor = shadowrollColor;
		this.opponentBandageColor = bandageColor;
		this.opponentHairColor = hairColor;

		this.opponentHeadWhitespot = headWhitespot;
		this.opponentLegWhitespotFL = legWhitespotFL;
		this.opponentLegWhitespotFR = legWhitespotFR;
		this.opponentLegWhitespotBL = legWhitespotBL;
		this.opponentLegWhitespotBR = legWhitespotBR;
	}
	#endregion
}
