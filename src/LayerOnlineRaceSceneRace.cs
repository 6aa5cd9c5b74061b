/*
 * Runs one online race as a phase machine that Update advances once per frame, each phase moving
 * on through changePhase once its condition holds. The path is INIT, which seeds the random
 * generator, builds the race through RaceAllManager and merges its precomputed results into the
 * horse data. It continues through MAP_LODING, then PLACE_TEX_LODING, which loads the player's
 * finishing-place texture, then STARTEFFECT, which starts or skips the race, then MAIN. From MAIN
 * it goes either through BOARD_LOADING and BOARD for the result board or through BOARD_AVOID on
 * overseas tracks, then to an optional WINNERSSCRCLE, and to END, which hands over to the result
 * phase. Asset loads finish in callbacks that clear a flag or change phase, so Update only polls.
 * OnDestroy tears down the race manager, the opening camera component and the black layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayerOnlineRaceSceneRace : LayerOnlineRaceSceneBase {
	/// <summary>
	/// Declaration order is not run order: STARTEFFECT is reached only after PLACE_TEX_LODING.
	/// </summary>
	public enum PHASE {
		INIT,
		MAP_LODING,
		STARTEFFECT,
		PLACE_TEX_LODING,
		MAIN,
		BOARD_LOADING,
		BOARD,
		BOARD_AVOID,
		WINNERSSCRCLE,
		END,
	}
	/// <summary>
	/// Taken from this GameObject in INIT; every later phase and OnDestroy use it.
	/// </summary>
	public RaceAllManager raceAllManager;
	private PHASE now_phase;
	/// <summary>
	/// Set true in INIT just before createRaceObj; nothing in this class clears it, and MAP_LODING
	/// waits until it reads false.
	/// </summary>
	public volatile bool mapLodingFlag = false;
	/// <summary>
	/// Set true in MAIN before the board load and cleared by applyAssetResultBoard whether or not
	/// the bundle loaded; BOARD_LOADING polls it.
	/// </summary>
	public volatile bool boardLodingFlag = false;
	/// <summary>
	/// Instance of the result-board prefab, or left unassigned when the bundle is null; passed to
	/// displayResultBoard by showBoard.
	/// </summary>
	public GameObject boardObj;
    /// <summary>
    /// When true, STARTEFFECT always calls raceStart and never skips, whatever skip_time is.
    /// </summary>
    bool initioLookFlg = false;
    /// <summary>
    /// Computed once in MAP_LODING from the racetrack id; chooses BOARD_AVOID over loading the
    /// board and is passed to winningRunStart.
    /// </summary>
    bool isOversea = false;
    //1現在NowLoding読み込み中に、3Dが動くと重いので、１０フレームは遅らせて処理開始。
    int feadInTime = 0;


	//今観戦モードかどうかtrue/false
	public void setInitioLookFlg( bool flg ) {
		initioLookFlg = flg;
	}

	public bool getInitioLookFlg() {
		return initioLookFlg;
	}


	// Use this for initialization
	private void Start() {

        SoundManager.stopEnv( SoundManager.ENV.BUZZ ,1.0f ); 
		SoundManager.stopBgm( 1.0f );

		// The phase machine stays in INIT until the now-loading layer is gone.
		changePhase(LayerOnlineRaceSceneRace.PHASE.INIT);

        UtilityFunction.setSleepDefault();

        // Only MAIN decrements this, so nowLoadingEnd fires on MAIN's ninth frame: 10 becomes 9 on
        // the first frame, and 2 becomes 1 on the ninth.
        feadInTime = 10;

        //真っ暗にする
        layerOnlineRaceMain.createLayerBlack();
	}
	
	// Update is called once per frame
	private void Update () {


		switch(now_phase) {
            case PHASE.INIT:
                //NowLoading最後まで、フレームを待ってから、演出生成
				if( !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() ) {
				
					//事前計算だぜw
					OneRaceData oneRaceData = layerOnlineRaceMain.getOneRaceData();

					// Seeded from the race's randSeed before createRaceObj, so every draw from
					// MyRand during creation and the race starts from that seed.
					MyRand.getInstance().setSeed( layerOnlineRaceMain.getOneRaceData().raceData.randSeed );

					raceAllManager = base.GetComponent<RaceAllManager>();

					GameObject anchorUp = base.transform.Find("Anchor(Up)").gameObject;
					GameObject anchorBottom = base.transform.Find("Anchor(Bottom)").gameObject;

					// Raised before createRaceObj so MAP_LODING cannot pass before creation
					// reports completion by clearing it.
					mapLodingFlag = true;
					raceAllManager.createRaceObj(layerOnlineRaceMain.getOneRaceData(), anchorUp, anchorBottom, this.gameObject );
					//真っ黒にしてますから・・・・描写まで待たない。

					//事前に確定していたら、サーバーから受け取ったデータをこいつに蓄積させとこう
					System.Collections.Hashtable ret = raceAllManager.getPriorCalculationArray() ;

					// Merges the precomputed result table into the per-horse data before any later
					// phase reads rankings or times.
					layerOnlineRaceMain.getOneRaceData().addResultDataToOneRaceHorseData( ret ) ;


					//雨音ならしてあげよう
					raceAllManager.rainSeStart( oneRaceData.raceData.weather );

					changePhase(LayerOnlineRaceSceneRace.PHASE.MAP_LODING);
				}
				break;
			// Both the map flag and the now-loading layer must be clear before moving on.
			case PHASE.MAP_LODING:
				// mapのloadingが終わったらファンファーレになる
				if(!mapLodingFlag && !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() ) {

                    //海外かどうか取得
                    this.isOversea = RaceUtility.isOverseaRaceByRacetrack( layerOnlineRaceMain.getOneRaceData().raceData.racetrack_id );
                
					changePhase(LayerOnlineRaceSceneRace.PHASE.PLACE_TEX_LODING);
				}
				break;	
			case PHASE.PLACE_TEX_LODING:
				// The scan and load run once; the phase then stays PLACE_TEX_LODING until
				// applyAssetRacePlace changes it.
				if(!phaseInitFlg) {
					//最終着順に居るウマに任せてければならない

					int playerPlace = -1;
					// Finds the first horse with mine_flg, skipping empty slots; playerPlace stays
					// -1 when no horse is the player's.
					OneRaceData oneRaceData = layerOnlineRaceMain.getOneRaceData(); 
					for(int i = 0; i < RaceUtility.HORSE_AMOUNT; i ++) {
						OneRaceHorseData oneRaceHorseData = (OneRaceHorseData)oneRaceData.horseDataList[i];

                        if( oneRaceHorseData != null )
                        {
						    if( oneRaceHorseData.mine_flg == true) {
							    playerPlace = oneRaceHorseData.ranking;
							    break;
						    }
                        }

					}
                    
					if( playerPlace != -1 ) {
						// Ranking 0 is treated as first place elsewhere in this class, so the
						// place is ranking plus one: ranking 2 requests bundle racePlace3.
						base.StartCoroutine( "loadPlaceAsset" ,(playerPlace+1) );  //着順。
					} else { //プレイヤーがいないので要求しない
						// With no player horse no texture is needed, so the start effect follows
						// at once.
						changePhase( LayerOnlineRaceSceneRace.PHASE.STARTEFFECT );
					}

					phaseInitFlg = true;
				}
				break;
			case PHASE.STARTEFFECT: 
			{
					OneRaceData oneRaceData = layerOnlineRaceMain.getOneRaceData(); 
					OneRaceHorseData winnerHorse = oneRaceData.getWinenrHorse();
					// Winner time floored to whole units, e.g. 95.7 gives 95; if skip_time is 95
					// or more the race is already over, so it goes straight to END.
					int fameTime = (int)Mathf.Floor(winnerHorse.time);

				//スキップタイムが現代を超えてたら・・・
				if( fameTime <= oneRaceData.raceData.skip_time ) {
					changePhase(LayerOnlineRaceSceneRace.PHASE.END);
					// Nothing follows the switch, so this return has the same effect as break.
					return;
				}

                //真っ暗を解除する
                layerOnlineRaceMain.deleteLayerBlack();
					//以下数値が入る
					fameTime = (int)Mathf.Floor(winnerHorse.time) ;

				//初めから観戦しているときは、スキップしない。
				if( oneRaceData.raceData.skip_time < 10 || getInitioLookFlg()  ){
					// Example: skip_time 5 starts from the beginning; skip_time 40 with fameTime
					// 95 jumps ahead with raceSkipHandler.
					raceAllManager.raceStart( );
				}else{
					// Always true here, because skip_time at or above fameTime already went to
					// END.
					if( oneRaceData.raceData.skip_time < fameTime ) {
						raceAllManager.raceSkipHandler( );
					}
				}

				changePhase(LayerOnlineRaceSceneRace.PHASE.MAIN);
				break;
			}
			case PHASE.MAIN:
				//１０フレーム経ったら、真っ黒を解除する。
				if( feadInTime > 0 ) {
                    feadInTime --;

                    if( feadInTime == 1) {
                        SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
                    }
				}

				// Once the race has ended and commentary is no longer running, it branches to the
				// board; raceUpdate is not called on that frame.
				if(raceAllManager.getRaceEndFlg() && !raceAllManager.checkFinishCommentary()) {
                    if (this.isOversea)
                    {
                        // Overseas tracks clear the race GUI and skip the result board entirely.
                        raceAllManager.cleanupRaceGUI();
						changePhase(LayerOnlineRaceSceneRace.PHASE.BOARD_AVOID);
                    }
                    else
                    {
                        // The flag is raised before the load starts so BOARD_LOADING cannot see it
                        // cleared too early; the black layer hides the load.
                        boardLodingFlag = true;

                        StartCoroutine("loadResultBoard");

                        //真っ暗にする
                        layerOnlineRaceMain.createLayerBlack();

                        changePhase(LayerOnlineRaceSceneRace.PHASE.BOARD_LOADING);
                    }
				}
				else {
					raceAllManager.raceUpdate();
				}
				break;
			case PHASE.BOARD_LOADING : 

				//下層のロードが終着点。
				if(!boardLodingFlag ) {
					//ボードを登場させて、NowLoading画面を削除して・・・
					showBoard();
					// The board is shown before the buttons are removed and the black layer is
					// lifted, so the first visible frame already has the board.
					raceAllManager.deleteButton();

                    //真っ暗を解除する
                    layerOnlineRaceMain.deleteLayerBlack();

					changePhase(LayerOnlineRaceSceneRace.PHASE.BOARD);
				}
				break;
				
			// Each frame, resets the camera, then waits for rrbc.destroyFlag; after that it
			// destroys rrbc and checks whether the player won.
			case PHASE.BOARD :

			    {
			//カメラを正面にしてと
			GameObject boardCamera = GameObject.FindGameObjectWithTag( "Camera(3D)" );
			if( boardCamera != null) {
				// Detaches the camera and stops SuperCamera tracking so the fixed pose below is
				// not overwritten.
				boardCamera.transform.parent = null;
				SuperCamera superCamera = boardCamera.GetComponent<SuperCamera>();
                if( superCamera != null )
                {
				    superCamera.targetObject = null;
				    superCamera.stillCamera();
                }
				boardCamera.transform.position = new Vector3( 0 , 0 , 0 );
				boardCamera.transform.localRotation = new Quaternion( 30 , 180 , 180 ,0);
			}

			// Until destroyFlag is set, the phase stays BOARD and repeats the camera reset every
			// frame.
			if( raceAllManager.rrbc != null && raceAllManager.rrbc.destroyFlag ) {
                if( raceAllManager.rrbc.gameObject != null ) {
				    Destroy(raceAllManager.rrbc.gameObject);
                }

                if( raceAllManager.rrbc != null ) {
				    raceAllManager.rrbc = null;
                }

				//自分の馬の順位を計算して、終わり
				for(int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
						
						OneRaceData oneRaceData_ = layerOnlineRaceMain.getOneRaceData(); 
						OneRaceHorseData oneRaceHorseData = (OneRaceHorseData)oneRaceData_.horseDataList[i];
					
					// A player horse at ranking 0 leads to the winners circle; reaching the last
					// index without a match goes to END.
					if(oneRaceHorseData.ranking == 0 && oneRaceHorseData.mine_flg) {

						//一位の馬の3Dマネージャーを探してあげて
						raceAllManager.initFrame( oneRaceData_ , oneRaceHorseData );
						//基本的にプレイヤー操作対象しかあえおない・・・念のために
						raceAllManager.winningRunStart( this.isOversea, oneRaceData_.raceData.IsRaceRankG1 );
						changePhase(LayerOnlineRaceSceneRace.PHASE.WINNERSSCRCLE);
                        // This break leaves only the for loop; the break after the block leaves
                        // the switch.
                        break;
					}else if( i >= RaceUtility.HORSE_AMOUNT - 1 ){
						changePhase(LayerOnlineRaceSceneRace.PHASE.END);
                        break;
					}
				}
			}

			break;
}
		// Same camera reset and winner check as BOARD, done in a single frame with no board and no
		// wait on rrbc.
		case PHASE.BOARD_AVOID :
            {
			raceAllManager.deleteButton();

            //真っ暗を解除する
            layerOnlineRaceMain.deleteLayerBlack();

			//カメラを正面にしてと
			GameObject boardCamera = GameObject.FindGameObjectWithTag( "Camera(3D)" );
			if( boardCamera != null) {
				boardCamera.transform.parent = null;
				SuperCamera superCamera = boardCamera.GetComponent<SuperCamera>();
                if( superCamera != null )
                {
				    superCamera.targetObject = null;
				    superCamera.stillCamera();
                }
				boardCamera.transform.position = new Vector3( 0 , 0 , 0 );
				boardCamera.transform.localRotation = new Quaternion( 30 , 180 , 180 ,0);
			}

				//自分の馬の順位を計算して、終わり
				for(int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
						
						OneRaceData oneRaceData = layerOnlineRaceMain.getOneRaceData(); 
						OneRaceHorseData oneRaceHorseData = (OneRaceHorseData)oneRaceData.horseDataList[i];
					
					if(oneRaceHorseData.ranking == 0 && oneRaceHorseData.mine_flg) {

						//一位の馬の3Dマネージャーを探してあげて
						raceAllManager.initFrame(oneRaceData, oneRaceHorseData );
						raceAllManager.winningRunStart(this.isOversea, layerOnlineRaceMain.getOneRaceData().raceData.IsRaceRankG1 );
						changePhase(LayerOnlineRaceSceneRace.PHASE.WINNERSSCRCLE);
                        break;
					}else if( i >= RaceUtility.HORSE_AMOUNT - 1 ){
						changePhase(LayerOnlineRaceSceneRace.PHASE.END);
                        break;
					}
				}
			}

			break;
		case PHASE.WINNERSSCRCLE :
            //ウィナーズサークル終わったかどうか・・・
            if (raceAllManager.winnersCircle.pushNextFlag == true)
            {
                //とりあえず、破棄
                if (raceAllManager.winnersCircle.gameObject != null)
                {
                    // Destroys the parent of the winners-circle object, so everything under that
                    // parent goes with it.
                    Destroy(raceAllManager.winnersCircle.transform.parent.gameObject);
                }

                if (raceAllManager.winnersCircle != null)
                {
                    raceAllManager.winnersCircle = null;
                }
                changePhase(LayerOnlineRaceSceneRace.PHASE.END);
            }


			break;
		case PHASE.END: 

		// Records this race's open_id as the last one watched, then asks the main layer to switch
		// to the result phase.
		layerOnlineRaceMain.setLastWatchFinishRaceOpenId( layerOnlineRaceMain.getOneRaceData().raceData.open_id );

		layerOnlineRaceMain.changePhaseResult(true);

			break;

        }
	}


	private void OnDestroy( )
    {
        // Restores the sleep setting that Start changed with setSleepDefault.
        UtilityFunction.setSleepNever();

		if(raceAllManager) {
			// Tears the manager down in this order, then removes the component itself.
			raceAllManager.deleteButton();
			raceAllManager.cleanupMenuAnchor();
			raceAllManager.cleanup();
			Destroy(raceAllManager);
			raceAllManager = null;
		}


		GameObject rocam ;

		// Found by name here, whereas the board phases find the camera by tag.
		rocam = GameObject.Find("Camera(3D)");
		if(rocam != null)  {
			if(rocam.GetComponent<RaceOpeningCamera>()) {
				Destroy( rocam.GetComponent<RaceOpeningCamera>()) ;
			}
		}

		layerOnlineRaceMain.deleteLayerBlack() ;

		// nowLoadingEnd is skipped while the application is quitting.
		if( !ApplicationDetector.IsApplicationQuitting ) {
			SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEnd();
		}
	}

	private void changePhase(LayerOnlineRaceSceneRace.PHASE phase) {
		// Clearing phaseInitFlg lets the next phase run its one-time block.
		phaseInitFlg = false;
		now_phase = phase;
	}

	//レースを強制的に終わらせて、リザルトを表示させる
	public void end( ) {
		 // Forces END from any phase, skipping the board and the winners circle.
		 changePhase( LayerOnlineRaceSceneRace.PHASE.END );
	}

	//再生
	public void playerWinnersCircleJingle(){

			// Plays the rank-based victory jingle only when the player's horse has ranking 0.
			bool palyerFlg = false;
			for(int i = 0; i < RaceUtility.HORSE_AMOUNT; i++) {
				OneRaceData oneRaceData = layerOnlineRaceMain.getOneRaceData(); 
				OneRaceHorseData oneRaceHorseData = (OneRaceHorseData)oneRaceData.horseDataList[i];
				
				if(oneRaceHorseData.ranking == 0 && oneRaceHorseData.mine_flg) {
					palyerFlg = true;
					break;
				}
			}

			//一位ならジングル流す。
			if( palyerFlg ) {
                SoundManager.playRaceRankVictoryJingle(
					layerOnlineRaceMain.getOneRaceData().raceData.rank,
					1.0f
				);
			}
	}

	private void loadPlaceAsset(int place) {

		// The callback method is named by string, and the place travels in the Parameter
		// dictionary under the key Place.
		AssetBundleManager.LoadedCallback callback = new AssetBundleManager.LoadedCallback(this.gameObject, "applyAssetRacePlace");
		callback.Parameter.Add("Place", place);
		SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad("racePlace" + place, callback);
	}

	private void applyAssetRacePlace( Dictionary<string, object> i_parameter)
	{
		AssetBundle assetBundle = (AssetBundle)i_parameter["Asset"];
		// The texture name comes from the same place number: place 3 loads racePlace3Atlas.
		int place = (int)i_parameter["Place"];

		if(assetBundle != null) {
			RaceAllManager raceManager = base.GetComponent<RaceAllManager>();

			if(raceManager != null) {
				Texture t = (Texture)assetBundle.LoadAsset( "racePlace" + place+ "Atlas" , typeof(Texture));
				raceManager.RegistPlaceTextureToPlayerHorse( t );
			}
		}

		// Runs even when the bundle or manager is missing, so the race starts without the place
		// texture rather than stalling.
		changePhase(LayerOnlineRaceSceneRace.PHASE.STARTEFFECT);		
	}

	private void loadResultBoard() {
		AssetBundleManager.LoadedCallback callback = new AssetBundleManager.LoadedCallback(this.gameObject, "applyAssetResultBoard");
		SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoad("raceResultBoard", callback);
	}
	
	private void applyAssetResultBoard( Dictionary<string, object> i_parameter)
	{
		AssetBundle assetBundle = (AssetBundle)i_parameter["Asset"];
		
		if(assetBundle != null) {
			boardObj = Instantiate(assetBundle.LoadAsset( "resultBoardAnchorCommon" , typeof(GameObject))) as GameObject;
		}
    
		// Cleared whether or not the bundle loaded, so BOARD_LOADING always moves on.
		boardLodingFlag = false;
	}


	private void showBoard() {
		//負荷を少なくするために、レースのクリーンナップ的なものをここで行う
		raceAllManager.displayResultBoard(layerOnlineRaceMain.getOneRaceData(), boardObj);
		raceAllManager.cleanupRaceGUI();
	}
	
	//ボタン関数
	public void pushReturnButton() {
		//ちょっと、特殊な引き数が必要になるかも・・・
		layerOnlineRaceMain.changePhaseTopScene(true, 0);
	}
	
	public void pushEntryButton() {
		layerOnlineRaceMain.changePhaseEntrySelect(true);
	}

}
