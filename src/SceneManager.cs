/*
 * Keeps a stack of instantiated scene prefabs and runs transitions between them, together with a
 * counted loading overlay and a server-connection lock. Each changeScene* call packs a
 * SceneChangeData into sceneChangeStack and moves the StateMachine into State_SwitchingScene. That
 * state's Begin callback pops the newest request and starts the SwitchScenePhase coroutine. The
 * coroutine shows loading, fades out, changes the scene stack, waits for the new scene and any
 * connection, hides loading, fades in, and then returns to State_Idle unless more requests are
 * waiting. LateUpdate removes the loading overlay a few frames after its element count falls to
 * zero.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SceneManager : SingletonMonoBehaviour<SceneManager>
{
	/// <summary>
	/// SceneのData構造体を格納. 変化後のSceneの情報
	/// </summary>
	private class SceneChangeData
	{
		/// <summary>
		/// nextSceneName holds the prefab name for the push modes and the target instance name for
		/// POPTILL_ENABLE; POP_ENABLE leaves it empty. These defaults hold whenever a changeScene*
		/// method leaves a field unset; for example, changeSceneDisableWithPush never sets
		/// fadeTime, so it stays 0.2 seconds.
		/// </summary>
		public string nextSceneName;
		public NEXT_SCENE_MODE nextSceneMode;
		public bool nextSceneLoadingFlag = true;
		public bool nextSceneFadeFlag = true;
		public bool connectionWaitEnable = true;
		/// <summary>
		/// The same duration is used for both the fade out and the fade in of one transition.
		/// </summary>
		public float fadeTime = 0.2f;
	}

	/// <summary>
	/// Sceneの状態遷移enum
	/// </summary>
	private enum NEXT_SCENE_MODE
	{
		/// <summary>
		/// Deactivates the current top scene but keeps it on the stack, then instantiates and
		/// pushes the new one.
		/// </summary>
		DISABLE_PUSH,
		/// <summary>
		/// Destroys the current top scene, then instantiates and pushes the new one.
		/// </summary>
		POP_PUSH,
		/// <summary>
		/// Destroys the current top scene and reactivates the one beneath it.
		/// </summary>
		POP_ENABLE,
		/// <summary>
		/// Pops until the named instance is on top, then reactivates it; if the name is not found,
		/// it pops once instead.
		/// </summary>
		POPTILL_ENABLE,
	}

	/// <summary>
	/// Example: the overlay is created with the counter at 3, and LateUpdate decrements it once per
	/// frame that has no elements (2, 1, 0, -1). It destroys the overlay at -1, so four such frames
	/// pass first.
	/// </summary>
	private const int LAYERNOWLOADING_REMOVE_DELAY_FRAME = 3;
	private SceneFader sceneFader;
	/// <summary>
	/// The request that SwitchScenePhase is running now; it is replaced each time
	/// State_SwitchingScene begins.
	/// </summary>
	private SceneManager.SceneChangeData sceneChangeData = null;
	/// <summary>
	/// Non-null only while a connection is open; its presence is the lock that SwitchScenePhase and
	/// hasLayerConnection check.
	/// </summary>
	private GameObject layerConnection = null;
	private GameObject layerNowLoading = null;
	/// <summary>
	/// Set to the delay only when nowLoadingStart creates the overlay, so empty frames from
	/// separate idle spells add up instead of restarting.
	/// </summary>
	private int layerNowLoadingRemoveDelayFrameCounter;



	private StateMachine stateMachine = new StateMachine();
	/// <summary>
	/// Pending transition requests, last in first out, so the newest request is processed first.
	/// </summary>
	private Stack<SceneManager.SceneChangeData> sceneChangeStack = new Stack<SceneManager.SceneChangeData>();
	/// <summary>
	/// Non-generic stack of scene GameObjects; the top entry is the current scene and only push
	/// adds entries.
	/// </summary>
	private Stack stack = new Stack();

	public string[] StackSceneNames
	{
		get
		{
			if (this.stack == null)
			{
				return null;
			}
			// Stack.ToArray returns the top entry first, so the names start with the current
			// scene.
			object[] array = this.stack.ToArray();
			return array.Select(x => ((GameObject)x).name).ToArray();
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// The fader is added at runtime; SwitchScenePhase starts fades through it and polls
		// IsFading.
		this.sceneFader = this.gameObject.AddComponent<SceneFader>();

		//ステート初期化
		this.stateMachine.SetState(this.State_Idle, true);
	}

	void Update()
	{
		this.stateMachine.Execute();
	}

	void LateUpdate()
	{
		if (this.layerNowLoading != null)
		{
			LayerNowLoading layerNowLoading = this.layerNowLoading.GetComponent<LayerNowLoading>();
			// A false result means every addElement has been matched by a removeElement or a
			// reset.
			if (layerNowLoading.hasLoadingElements() == false)
			{
				this.layerNowLoadingRemoveDelayFrameCounter--;
				if (this.layerNowLoadingRemoveDelayFrameCounter < 0)
				{
					// Destroy takes effect at the end of the frame, so the field is cleared now to
					// make hasLayerNowLoading false at once.
					Destroy(this.layerNowLoading);
					this.layerNowLoading = null;
				}
			}
		}
	}


	/// <summary>
	/// シーン切り替え. この中のフェーズ順にシーン切り替えが進んでいく
	/// </summary>
	/// <returns></returns>
	IEnumerator SwitchScenePhase()
	{
		// With no request, the coroutine ends without setting any state.
		if (this.sceneChangeData == null)
		{
			yield break;
		}

		//ロード中UIの開始
		if (this.sceneChangeData.nextSceneLoadingFlag)
		{
			// The element added here is removed again near the end, so the overlay count stays
			// balanced per transition.
			this.nowLoadingStart();
		}

		//前シーンのフェードアウト
		if (this.sceneChangeData.nextSceneFadeFlag)
		{
			this.StartFadeOut(this.sceneChangeData.fadeTime);
			// The stack change waits until the fade out has finished, so it happens behind the
			// fully faded screen.
			while (this.sceneFader.IsFading)
			{
				yield return null;
			}
		}

		// シーン操作
		this.RefreshResources();
		SceneBase sceneBase = null;
		// RefreshResources has already run once just above; this flag stays false, so none of the
		// stack calls below refresh a second time.
		bool shouldRefreshResources = false;
		switch (this.sceneChangeData.nextSceneMode)
		{
			case NEXT_SCENE_MODE.DISABLE_PUSH:
				this.disable(shouldRefreshResources);
				sceneBase = this.GetSceneBaseComponent(this.push(this.sceneChangeData.nextSceneName, shouldRefreshResources));
				break;
			case NEXT_SCENE_MODE.POP_PUSH:
				this.pop(shouldRefreshResources);
				sceneBase = this.GetSceneBaseComponent(this.push(this.sceneChangeData.nextSceneName, shouldRefreshResources));
				break;
			case NEXT_SCENE_MODE.POP_ENABLE:
				this.pop(shouldRefreshResources);
				sceneBase = this.GetSceneBaseComponent(this.enable(shouldRefreshResources));
				break;
			case NEXT_SCENE_MODE.POPTILL_ENABLE:
				// When the name is not on the stack, this falls back to a single pop and behaves
				// like POP_ENABLE.
				if (!this.popTillScene(this.sceneChangeData.nextSceneName))
				{
					this.pop(shouldRefreshResources);
				}

				sceneBase = this.GetSceneBaseComponent(this.enable(shouldRefreshResources));
				break;
		}

		// 新シーン側で適出した処理が終わるまで待機
		if (sceneBase != null)
		{
			// sceneBase is null when the prefab failed to load, the stack was empty, or the object
			// has no SceneBase; in those cases there is no wait.
			while (!sceneBase.hasLayer())
			{
				yield return null;
			}
		}

		//新シーンの次のフレームまで待つ.		
		yield return null;

		//サーバー通信待ちで新シーンに行く場合
		if (this.sceneChangeData.connectionWaitEnable)
		{
			// Holds the transition while a connection lock exists, for example one the new scene
			// opened during setup.
			while (this.hasLayerConnection() == true)
			{
				yield return null;
			}
		}

		//ロード中UIの終了
		if (this.sceneChangeData.nextSceneLoadingFlag)
		{
			this.nowLoadingEnd();
		}

		//シーンチェンジがスタックされていたら、待機状態にはせず次のシーンチェンジへ
		if (this.sceneChangeStack.Count > 0)
		{
			// A request arrived during this switch, so it starts straight away and the fade in is
			// skipped, keeping the screen faded between the two switches.
			this.stateMachine.SetState(this.State_SwitchingScene, false);
			yield break;
		}

		//次シーンのフェードイン
		if (this.sceneChangeData.nextSceneFadeFlag)
		{
			this.StartFadeIn(this.sceneChangeData.fadeTime);
			while (this.sceneFader.IsFading)
			{
				yield return null;
			}
		} 
		
		//シーンチェンジがスタックされていたら、待機状態にはせず次のシーンチェンジへ
		if (this.sceneChangeStack.Count > 0)
		{
			// This second check catches requests that arrived while the fade in was running.
			this.stateMachine.SetState(this.State_SwitchingScene, false);
			yield break;
		}
		this.stateMachine.SetState(this.State_Idle, true);	//待機状態にする
	}

	/// <summary>
	/// この関数にGameObjectを渡すと、SceneBaseのついたコンポーネントを返してくれる
	/// </summary>
	/// <param name="gameObject">GameObject型を渡す</param>
	/// <returns>SceneBaseのついたコンポ?ネント</returns>
	private SceneBase GetSceneBaseComponent(GameObject gameObject)
	{
		// The input is null when push found no prefab or when enable found an empty stack.
		if (gameObject != null)
		{
			return gameObject.GetComponent<SceneBase>();
		}
		return null;
	}

	/// <summary>
	/// 徐々に透明表示.
	/// </summary>
	/// <param name="fadeTime"></param>
	private void StartFadeIn(float fadeTime)
	{
		// The GUI camera is looked up by its hierarchy path on every call, and the fade is
		// attached to its transform.
		GameObject cameraGUIObject = GameObject.Find("Camera(2D)/Camera(GUI)");
		this.sceneFader.FadeStart(cameraGUIObject.transform, Color.black, fadeTime, SceneFader.E_FADE_TYPE.IN);
	}

	/// <summary>
	/// 徐々に黒色表示
	/// </summary>
	/// <param name="fadeTime"></param>
	private void StartFadeOut(float fadeTime)
	{
		GameObject cameraGUIObject = GameObject.Find("Camera(2D)/Camera(GUI)");
		this.sceneFader.FadeStart(cameraGUIObject.transform, Color.black, fadeTime, SceneFader.E_FADE_TYPE.OUT);
	}

	/// <summary>
	/// 待機ステート
	/// </summary>
	private void State_Idle()
	{
	}

	/// <summary>
	/// シーン切り替え開始ステート
	/// </summary>
	private void State_SwitchingScene()
	{
		this.stateMachine.Begin = () =>
		{
			// Stack<T>.Pop throws on an empty stack; this state is entered only right after a
			// request is pushed or after a Count > 0 check.
			SceneManager.SceneChangeData sceneChangeData = this.sceneChangeStack.Pop();
			if (sceneChangeData != null)
			{
				this.sceneChangeData = new SceneManager.SceneChangeData();
				this.sceneChangeData = sceneChangeData;
				
			}

			// Each Begin starts exactly one coroutine for the popped request.
			this.StartCoroutine(this.SwitchScenePhase());
		};
	}


	/// <summary>
	/// シーンチェンジ中かどうか
	/// </summary>
	/// <returns></returns>
	public bool IsSwitching()
	{
		// True from a changeScene* call until SwitchScenePhase sets State_Idle.
		return this.stateMachine.IsSameState(this.State_SwitchingScene);
	}

	/// <summary>
	/// UIを強制リフレシュ.
	/// </summary>
	public void RefreshResources()
	{
		// Refreshes every UIPanel, then unloads unreferenced assets and forces a GC; this is
		// costly, so switches call it once up front.
		foreach (UIPanel panel in FindObjectsOfType(typeof(UIPanel)))
		{
			panel.Refresh();
		}

		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// シーンをスタック.
	/// </summary>
	/// <param name="sceneName">シーン名</param>
	/// <param name="i_shouldRefreshResources">リソース更新フラグ</param>
	public GameObject push(string sceneName, bool i_shouldRefreshResources = false)
	{
		// The loaded instance is named with Unity's "(Clone)" suffix, which popTillScene and
		// isSameScene have to account for.
		string scenePath = "prefabs/scenes/" + sceneName;
		UnityEngine.Object sceneAsset = Resources.Load(scenePath);
		// A missing prefab returns null and leaves the stack unchanged.
		GameObject newScene = (sceneAsset != null) ? Instantiate(sceneAsset) as GameObject : null;
		if (newScene != null)
		{
			this.stack.Push(newScene);

			if (i_shouldRefreshResources)
			{
				this.RefreshResources();
			}

			return newScene;
		}
		return null;
	}

	/// <summary>
	/// シーンをポップ.
	/// </summary>
	public void pop(bool i_shouldRefreshResources = false)
	{
		if (stack.Count > 0)
		{
			// The as-cast gives null for a non-GameObject entry, and the Unity bool check is false
			// for an already destroyed object; either entry is simply dropped from the stack.
			GameObject poppedScene = stack.Pop() as GameObject;
			if (poppedScene)
			{
				// Panels are refreshed before Destroy, which only removes the object at the end of
				// the frame.
				foreach (UIPanel panel in FindObjectsOfType(typeof(UIPanel)))
				{
					panel.Refresh();
				}

				Destroy(poppedScene);
				poppedScene = null;

				if (i_shouldRefreshResources)
				{
					this.RefreshResources();
				}
			}
		}
	}

	/// <summary>
	/// 指定のシーンまでポップする
	/// </summary>
	/// <returns>
	/// true : 指定のシーンまでPopした
	/// false : 指定のシーンを見つけられずに、スタックのPopをやめた
	/// </returns>
	/// <param name="i_sceneName">Scene name.</param>
	private bool popTillScene(string i_sceneName)
	{
		//指定のシーンまでPopする
		object[] objectList = stack.ToArray();
		// index ends as the number of scenes above the target. Example: top-first [C(Clone),
		// B(Clone), A(Clone)] with target "B(Clone)" gives index 1, so one pop leaves B on top.
		// Names must match exactly, including "(Clone)".
		int index = 0;
		for (; index < objectList.Length; index++)
		{
			GameObject tempObject = objectList[index] as GameObject;
			if (tempObject.name == i_sceneName)
			{
				//ターゲットのスタックの位置が分かったのでBreak
				break;
			}
		}

		//ターゲットが見つからなかったので、Popをしないでリターンfalse
		if (index >= objectList.Length)
		{
			Debug.LogWarning("SceneManager popTillScene() : not found scene.");
			return false;
		}

		//ターゲットシーンまでPopする
		for (int i = 0; i < index; i++)
		{
			// These pops run without a resource refresh; the caller refreshes once.
			this.pop();
		}
		//なんとかターゲットまでPopできたのでリターンtrue
		return true;
	}

	/// <summary>
	/// 全シーンポップ.
	/// </summary>
	public void popAll()
	{
		// The count is captured first because each pop shrinks the stack.
		int stackCount = stack.Count;
		for (int i = 0; i < stackCount; i++)
		{
			this.pop();
		}

		// Also removes any object named "paddock", which is not on the stack.
		GameObject paddock = GameObject.Find("paddock");
		if (paddock != null)
		{
			Destroy(paddock);
		}
		this.RefreshResources();
	}

	/// <summary>
	/// 現在シーンをイネーブルに.
	/// </summary>
	public GameObject enable(bool i_shouldRefreshResources = false)
	{
		if (stack.Count > 0)
		{
			// Peek keeps the scene on the stack; only its active state changes.
			GameObject poppedScene = stack.Peek() as GameObject;
			if (poppedScene != null)
			{
				poppedScene.SetActive(true);
				// DontRequireReceiver avoids an error when no component implements SceneActivated.
				poppedScene.SendMessage("SceneActivated", SendMessageOptions.DontRequireReceiver);

				if (i_shouldRefreshResources)
				{
					this.RefreshResources();
				}

				return poppedScene;
			}
		}
		return null;
	}

	/// <summary>
	/// 現在シーンをディセーブルに.
	/// </summary>
	public GameObject disable(bool i_shouldRefreshResources = false)
	{
		if (stack.Count > 0)
		{
			GameObject poppedScene = stack.Peek() as GameObject;
			if (poppedScene != null)
			{
				// The message is sent before deactivation, so receivers run while the scene is
				// still active.
				poppedScene.SendMessage("SceneInterrupted", SendMessageOptions.DontRequireReceiver);
				poppedScene.SetActive(false);

				if (i_shouldRefreshResources)
				{
					this.RefreshResources();
				}

				return poppedScene;
			}
		}
		return null;
	}

	/// <summary>
	/// スタックの最上部のシーンを返す.
	/// </summary>
	/// <returns></returns>
	public GameObject peek()
	{
		if (stack.Count > 0)
		{
			return stack.Peek() as GameObject;
		}
		return null;
	}

	public string getCurrentSceneName()
	{
		GameObject currentScene = this.peek();
		if (currentScene == null)
		{
			return string.Empty;
		}
		return currentScene.name;
	}

	public bool isSameScene(string i_sceneName)
	{
		string currentSceneName = this.getCurrentSceneName();

		if (currentSceneName == i_sceneName)
		{
			return true;
		}

		// Example: isSameScene("Title") matches a current scene named either "Title" or
		// "Title(Clone)".
		i_sceneName += "(Clone)";
		if (currentSceneName == i_sceneName)
		{
			return true;
		}

		return false;
	}

    /// <summary>
    /// PopしてからシーンPush
    /// </summary>
    /// <param name="i_sceneName"></param>
    /// <param name="i_loadingFlag"></param>
    /// <param name="i_fadeFlag"></param>
    /// <param name="i_fadeTime"></param>
    public void changeScenePopWithPush(string i_sceneName, bool i_loadingFlag = true, bool i_fadeFlag = true, bool i_connectionWaitEnable = true, float i_fadeTime = 0.2f)
    {
        SceneChangeData sceneChangeData = new SceneChangeData();
        sceneChangeData.nextSceneName = i_sceneName;
        sceneChangeData.nextSceneMode = NEXT_SCENE_MODE.POP_PUSH;
        sceneChangeData.nextSceneLoadingFlag = i_loadingFlag;
        sceneChangeData.nextSceneFadeFlag = i_fadeFlag;
        sceneChangeData.connectionWaitEnable = i_connectionWaitEnable;
        sceneChangeData.fadeTime = i_fadeTime;

        // Queues the request on top of any pending ones and switches to State_SwitchingScene,
        // whose Begin callback pops it.
        this.sceneChangeStack.Push(sceneChangeData);
        this.stateMachine.SetState(this.State_SwitchingScene, true);
    }

    /// <summary>
    /// 現状のシーンをディセーブルにしてから、次のシーンのPush
    /// </summary>
    /// <param name="i_sceneName"></param>
    /// <param name="i_connectionWaitEnable"></param>
    public void changeSceneDisableWithPush(string i_sceneName, bool i_loadingFlag = true, bool i_fadeFlag = true, bool i_connectionWaitEnable = true)
    {
        SceneChangeData sceneChangeData = new SceneChangeData();
        sceneChangeData.nextSceneName = i_sceneName;
        sceneChangeData.nextSceneMode = NEXT_SCENE_MODE.DISABLE_PUSH;
        sceneChangeData.nextSceneLoadingFlag = i_loadingFlag;
        sceneChangeData.nextSceneFadeFlag = i_fadeFlag;
        sceneChangeData.connectionWaitEnable = i_connectionWaitEnable;

        this.sceneChangeStack.Push(sceneChangeData);
        this.stateMachine.SetState(this.State_SwitchingScene, true);
    }

	/// <summary>
	/// Popして前のScene表示
	/// </summary>
	public void changeScenePopWithEnable(bool i_loadingFlag = true, bool i_fadeFlag = true, bool i_connectionWaitEnable = true)
	{
		SceneChangeData sceneChangeData = new SceneChangeData();
		sceneChangeData.nextSceneName = string.Empty;
		sceneChangeData.nextSceneMode = NEXT_SCENE_MODE.POP_ENABLE;
		sceneChangeData.nextSceneLoadingFlag = i_loadingFlag;
		sceneChangeData.nextSceneFadeFlag = i_fadeFlag;
		sceneChangeData.connectionWaitEnable = i_connectionWaitEnable;

		this.sceneChangeStack.Push(sceneChangeData);
		this.stateMachine.SetState(this.State_SwitchingScene, true);
	}

	/// <summary>
	/// 指定したシーンまでポップして、その次のシーンを表示する
	/// </summary>
	/// <param name="i_enableSceneName"></param>
	/// <param name="i_loadingFlag"></param>
	/// <param name="i_fadeFlag"></param>
	/// <param name="i_connectionWaitEnable"></param>
	public void changeScenePopTillWithEnable(string i_enableSceneName, bool i_loadingFlag = true, bool i_fadeFlag = true, bool i_connectionWaitEnable = true)
	{
		SceneChangeData sceneChangeData = new SceneChangeData();
		sceneChangeData.nextSceneName = i_enableSceneName;
		sceneChangeData.nextSceneMode = NEXT_SCENE_MODE.POPTILL_ENABLE;
		sceneChangeData.nextSceneLoadingFlag = i_loadingFlag;
		sceneChangeData.nextSceneFadeFlag = i_fadeFlag;
		sceneChangeData.connectionWaitEnable = i_connectionWaitEnable;

		this.sceneChangeStack.Push(sceneChangeData);
		this.stateMachine.SetState(this.State_SwitchingScene, true);
	}
	#region NOW LOADING SETTING　ここより以下:サーバー接続中かどうかのロック
	
	/// <summary>
	/// サーバー接続中ロック
	/// </summary>
	/// <returns></returns>
	public bool hasLayerConnection()
	{
		return (this.layerConnection != null);
	}

	/// <summary>
	/// サーバー接続中ロックを取得する
	/// </summary>
	/// <returns></returns>
	public GameObject getLayerConnection()
	{
		return this.layerConnection;
	}

	/// <summary>
	/// サーバー接続開始
	/// </summary>
	/// <returns></returns>
	public GameObject connectionStart()
	{
		// Only one connection layer exists at a time; repeated calls return the existing one
		// without adding another loading element.
		if (this.hasLayerConnection() == false)
		{
			string scenePath = "prefabs/layers/layerConnection";
			this.layerConnection = Instantiate(Resources.Load(scenePath)) as GameObject;

			GameObject cameraGUIObject = GameObject.Find("Camera(2D)/Camera(GUI)");

			this.layerConnection.transform.SetParent(cameraGUIObject.transform);
			// SetParent keeps the world transform by default, so the local scale is reset to 1
			// after reparenting under the camera.
			this.layerConnection.transform.localScale = Vector3.one;

			// Each connection holds one loading element, which connectionEnd releases.
			this.nowLoadingStart();
		}
		return this.layerConnection;
	}

	/// <summary>
	/// サーバー接続制御フラグを削除する.
	/// </summary>
	public void connectionEnd()
	{
		if (this.layerConnection != null)
		{
			Destroy(this.layerConnection);
			this.layerConnection = null;

			this.nowLoadingEnd();
		}
	}

	/// <summary>
	/// 現在ロード中かどうか
	/// </summary>
	/// <returns></returns>
	public bool hasLayerNowLoading()
	{
		return (this.layerNowLoading != null);
	}

	/// <summary>
	/// レイア－ロードを取得する.
	/// </summary>
	/// <returns></returns>
	public GameObject getLayerNowLoading()
	{
		return this.layerNowLoading;
	}

	/// <summary>
	/// ロード開始
	/// </summary>
	public void nowLoadingStart()
	{
		if (this.hasLayerNowLoading() == false)
		{
			this.layerNowLoading = LayerNowLoading.Create(true);
			this.layerNowLoadingRemoveDelayFrameCounter = LAYERNOWLOADING_REMOVE_DELAY_FRAME;
		}

		LayerNowLoading layerNowLoading = this.layerNowLoading.GetComponent<LayerNowLoading>();
		// Every call adds one element, even when the overlay already exists, so each call must be
		// paired with nowLoadingEnd.
		layerNowLoading.addElement();
	}

	/// <summary>
	/// ロード終了
	/// </summary>
	public void nowLoadingEnd()
	{
		if (this.hasLayerNowLoading() == false)
		{
			return;
		}
		LayerNowLoading layerNowLoading = this.layerNowLoading.GetComponent<LayerNowLoading>();
		// Once the count reaches zero, LateUpdate destroys the overlay after the frame delay.
		layerNowLoading.removeElement();
	}

	/// <summary>
	/// ロード強制終了
	/// </summary>
	public void nowLoadingEndForce()
	{
		if (this.hasLayerNowLoading() == false)
		{
			return;
		}

		LayerNowLoading layerNowLoading = this.layerNowLoading.GetComponent<LayerNowLoading>();
		// Clears all elements and destroys the overlay at once, skipping the LateUpdate delay.
		layerNowLoading.loadingElementsReset();
		this.layerNowLoadingRemoveDelayFrameCounter = 0;
		Destroy(this.layerNowLoading);
		this.layerNowLoading = null;
	}

	/// <summary>
	/// ロード中かどうか
	/// </summary>
	/// <returns></returns>
	public bool isLoadSomething()
	{
		if (this.hasLayerNowLoading() == false)
		{
			return false;
		}

		LayerNowLoading layerNowLoading = this.layerNowLoading.GetComponent<LayerNowLoading>();
		// Guards against an overlay object that lacks the LayerNowLoading component.
		if (layerNowLoading == null)
		{
			return false;
		}

		return layerNowLoading.hasLoadingElements();
	}

	/// <summary>
	/// 現在ロード中で、シーンの上に黒塗り背景を出しているかどうか
	/// </summary>
	/// <returns></returns>
	public bool isEnableLoadingBackground()
	{
		if (this.hasLayerNowLoading())
		{
			LayerNowLoading layerNowLoading = this.layerNowLoading.GetComponent<LayerNowLoading>();
			// Reports the background flag of the live overlay; it is false whenever no overlay
			// exists.
			return layerNowLoading.IsEnableBackground;
		}
		return false;
	}

	/// <summary>
	/// ロード中はシーンの上に黒塗り背景を出しているかどうかを設定する
	/// </summary>
	/// <param name="i_enable"></param>
	public void enableLoadingBackground(bool i_enable)
	{
		if (this.hasLayerNowLoading() == false)
		{
			return;
		}

		LayerNowLoading layerNowLoading = this.layerNowLoading.GetComponent<LayerNowLoading>();
		layerNowLoading.setBackdroundEnabled(i_enable);
	}
	#endregion
}
