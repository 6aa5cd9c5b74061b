/*
 * A loading overlay that is instantiated from a prefab under the GUI camera, keeps a count of
 * pending loading elements, and shows or hides its background and loading animation together. Its
 * bottom anchor is registered with ResolutionSupport on Awake and cleared again on OnDestroy.
 */
using UnityEngine;

public class LayerNowLoading : MonoBehaviour {
	public bool IsEnableBackground { get; private set; }

	private int loadingElementsCount = 0;
	[SerializeField]
	private GameObject					anchorBottom = null;
	[SerializeField]
	private NGUISpriteAnimator loadingAnimation;
	[SerializeField]
	private UISprite background;

	public static GameObject Create(bool i_useBackground = true) {
		string PREFAB_PATH = "prefabs/layers/layerNowLoading";
		GameObject loadingPrefab = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
		if (loadingPrefab != null) {
			GameObject parent = GameObject.Find("Camera(2D)/Camera(GUI)");
			// SetParent keeps the world transform by default, so the local scale is reset to one
			// afterwards.
			loadingPrefab.transform.SetParent(parent.transform);
			loadingPrefab.transform.localScale = Vector3.one;
			LayerNowLoading layerLoading = loadingPrefab.GetComponent<LayerNowLoading>();
			if (layerLoading != null) {
				layerLoading.setBackdroundEnabled(i_useBackground);
			}
		}
		return loadingPrefab;
	}

	private void Awake() {
		ResolutionSupport.entryAnchorBottom(anchorBottom, false);
	}

	private void Start () {
		// Start runs after Create has parented the object, so this position is relative to the GUI
		// camera.
		this.transform.localPosition = new Vector3(0f, 0f, -900f);
	}

	private void OnDestroy() {
		ResolutionSupport.clearAnchorBottom(this.anchorBottom);
	}

	public void goTitleCallBack(Dialog.BUTTON type) {
		// Only YES acts; loading is ended before connections are dropped and the scene stack is
		// emptied, and only then is the title scene pushed.
		if (type == Dialog.BUTTON.YES) {
			SingletonMonoBehaviour<SceneManager>.Instance.nowLoadingEndForce ();
			LayerConnection.connectionAllRemove();
			SingletonMonoBehaviour<SceneManager>.Instance.connectionEnd();
			SingletonMonoBehaviour<SceneManager>.Instance.popAll();
			SingletonMonoBehaviour<SceneManager>.Instance.push("sceneTitle", false);
		}
	}

	public void addElement() {
		loadingElementsCount ++;
	}

	public void removeElement() {
		loadingElementsCount --;
	}

	public void loadingElementsReset() {
		loadingElementsCount = 0;
	}

	/// <summary>
	/// A count driven below zero by extra removals also reads as no elements.
	/// </summary>
	public bool hasLoadingElements() {
		bool r = (loadingElementsCount > 0);
		return r;
	}

	public void setBackdroundEnabled(bool flag) {
		IsEnableBackground = flag;
		if (background != null) {
			background.gameObject.SetActivateSafety(IsEnableBackground);
		}
		if (loadingAnimation != null) {
			loadingAnimation.gameObject.SetActivateSafety(IsEnableBackground);
		}
	}
}
