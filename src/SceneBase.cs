/*
 * Keeps a scene's layers as a stack of child objects, with the last entry on top. Awake stacks the
 * children already placed in the scene asset, and pushLayer adds more from prefabs. Both go
 * through addLayer, which also gives each LayerBase a reference back to the scene. popLayer
 * destroys the top layer and reactivates the one below it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// すべてのシーンが継承すべき基底クラス
/// 
/// レイヤーはシーンの子として作り、積んだ順にスタックで管理する。
/// 一番上のレイヤーが見えているレイヤー。
/// </summary>
public class SceneBase : MonoBehaviour
{
	[SerializeField]
	protected GameObject closeButtonObject;		//!< シーンを閉じるボタン

	/// <summary>
	/// The order is push order. Entries whose objects were destroyed elsewhere are pruned lazily by
	/// getPeekLayer.
	/// </summary>
	private List<GameObject> layerStack = new List<GameObject>();	//!< 積んだレイヤー

	/// <summary>
	/// シーンのアセットに置かれたレイヤー (スクリプトを持つ子) を積む
	/// </summary>
	private void Awake()
	{
		foreach (Transform child in this.transform)
		{
			// Only children that carry some script count as layers; bare containers are skipped.
			if (child.GetComponent<MonoBehaviour>() != null)
			{
				this.addLayer(child.gameObject);
			}
		}
	}

	/// <summary>
	/// シーン破棄時
	/// </summary>
	protected virtual void OnDestroy()
	{
		// レイヤーはシーンの子なので一緒に破棄される
		this.layerStack.Clear();
	}

	/// <summary>
	/// シーンが再びアクティブになった時に SceneManager から呼ばれる.
	/// レイヤーに sceneActivated / OnSceneActivated を送る.
	/// </summary>
	public virtual void SceneActivated()
	{
		// Two method names are sent, so a layer gets the notice whichever name it implements.
		this.sendMessageToLayers("sceneActivated");
		this.sendMessageToLayers("OnSceneActivated");
	}

	/// <summary>
	/// 上に別のシーンが積まれる時に SceneManager から呼ばれる.
	/// レイヤーに sceneInterrupted / OnSceneDeactivated を送る.
	/// </summary>
	public virtual void SceneInterrupted()
	{
		this.sendMessageToLayers("sceneInterrupted");
		this.sendMessageToLayers("OnSceneDeactivated");
	}

	/// <summary>
	/// シーンにレイヤーを追加する
	/// </summary>
	/// <param name="layerName">prefabs/layers/ からのプレハブ名</param>
	/// <param name="immediate">即時表示するか. false なら waitTime 秒後に表示する</param>
	/// <param name="waitTime">表示までの待ち時間</param>
	/// <returns>追加したレイヤー. 読み込めなければ null</returns>
	public GameObject pushLayer(string layerName, bool immediate = true, float waitTime = 0f)
	{
		GameObject layerObject = Instantiate(Resources.Load(Define.FOLDER_PATH_PREFAB_LAYERS + layerName)) as GameObject;
		if (layerObject == null)
		{
			Debug.LogWarning("SceneBase pushLayer() : not found layer. " + layerName);
			return null;
		}

		// プレハブの位置のままシーンの子にする
		Vector3 localPosition = layerObject.transform.localPosition;
		// SetParent keeps the world position by default, so the prefab's own local position is put
		// back after parenting and the scale is reset to one.
		layerObject.transform.SetParent(this.transform);
		layerObject.transform.localPosition = localPosition;
		layerObject.transform.localScale = Vector3.one;

		this.addLayer(layerObject);

		// A delayed layer is stacked at once but kept inactive, so it already counts as the top
		// layer while it is hidden.
		if (!immediate)
		{
			layerObject.SetActive(false);
			this.StartCoroutine(this.enableLayerAfter(layerObject, waitTime));
		}
		return layerObject;
	}

	/// <summary>
	/// シーンの子になったレイヤーを積み、レイヤーから親シーンを参照できるようにする
	/// </summary>
	protected void addLayer(GameObject i_layerObject)
	{
		LayerBase layer = i_layerObject.GetComponent<LayerBase>();
		if (layer != null)
		{
			layer.DependentScene = this;
		}
		this.layerStack.Add(i_layerObject);
	}

	/// <summary>
	/// 一番上のレイヤーを削除し、その下のレイヤーを表示する
	/// </summary>
	public void popLayer()
	{
		GameObject layerObject = this.getPeekLayer();
		if (layerObject == null)
		{
			return;
		}
		// The top is taken out of the list before Destroy, so the next peek cannot return it while
		// its destruction is still pending.
		this.layerStack.Remove(layerObject);
		Destroy(layerObject);

		GameObject nextLayerObject = this.getPeekLayer();
		if (nextLayerObject != null)
		{
			// The layer below is reactivated. This also shows a layer that was still waiting on a
			// delayed push.
			nextLayerObject.SetActive(true);
		}
	}

	/// <summary>
	/// レイヤーを持っているか
	/// </summary>
	public bool hasLayer()
	{
		return this.getPeekLayer() != null;
	}

	/// <summary>
	/// 一番上のレイヤーを返す. 無い場合は null
	/// </summary>
	public GameObject getPeekLayer()
	{
		// レイヤーが自分で破棄した分は除く
		this.layerStack.RemoveAll(x => x == null);
		if (this.layerStack.Count <= 0)
		{
			return null;
		}
		// Example: with A, B and C pushed in that order and B destroyed by itself, pruning leaves
		// A and C, and C is returned.
		return this.layerStack[this.layerStack.Count - 1];
	}

	/// <summary>
	/// 閉じるボタンの有効・無効
	/// </summary>
	/// <param name="i_enable">有効にするか</param>
	/// <param name="i_immediate">ボタンの色を即時に変えるか</param>
	public void enableCloseButton(bool i_enable, bool i_immediate)
	{
		UtilityNGUI.EnableUIButton(this.closeButtonObject, i_enable, i_immediate);
	}

	private IEnumerator enableLayerAfter(GameObject i_layerObject, float i_waitTime)
	{
		yield return new WaitForSeconds(i_waitTime);
		// The layer may have been popped during the wait, so it is only activated if it still
		// exists.
		if (i_layerObject != null)
		{
			i_layerObject.SetActive(true);
		}
	}

	private void sendMessageToLayers(string i_methodName)
	{
		for (int i = 0; i < this.transform.childCount; i++)
		{
			// Every direct child gets the message, whether it is stacked or not. Children without
			// a matching method are ignored.
			this.transform.GetChild(i).gameObject.SendMessage(i_methodName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
