/*
 * Merges requests to refresh the asset bundle list into one coroutine. Request adds the callback
 * and starts the coroutine only when none is running. The coroutine asks the server whether the
 * list changed and, if it did, downloads it through AssetBundleManager; it then invokes every
 * queued callback once and resets. Bits in updateProcessFlag record which reply has arrived. Both
 * waits give up when the scene manager has no layer connection, and the queued callbacks are then
 * dropped without being called.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// AssetBundleのリストを更新するクラス.
/// </summary>
public class AssetBundleListUpdater : SingletonMonoBehaviour<AssetBundleListUpdater>
{
    /// <summary>
    /// Bit values combined in updateProcessFlag; each stage sets its own bit.
    /// </summary>
    public enum UpdateProcess : uint
    {
        UpdateChecked = 1 << 0,
        Updated = 1 << 1,
    }

    private Coroutine requestProcess = null;
    private Flag updateProcessFlag = new Flag();
    private System.Action callbacks = null;

    /// <summary>
    /// True while the coroutine runs, that is, while a new Request joins the current run instead of
    /// starting another.
    /// </summary>
    public bool IsAcceptingRequest
    {
        get
        {
            return requestProcess != null;
        }
    }

    public void Request(System.Action i_callback)
    {
        // Callbacks added while a run is waiting are invoked by that same run.
        callbacks += i_callback;

        if (requestProcess == null)
        {
            requestProcess = StartCoroutine(UpdateRequestProcess());
        }
    }

    private IEnumerator UpdateRequestProcess()
    {
        updateProcessFlag.Clear();

        bool isUpdated = false;

        var isUpdateConnection = new HttpConnectIsUpdateAssetBundleList();
        isUpdateConnection.initSendData();
        LayerConnection.ConnectionStart(isUpdateConnection, (HttpConnectionScriptBase i_connection) =>
        {
            updateProcessFlag.Add((uint)UpdateProcess.UpdateChecked);

            var castedConnection = (HttpConnectIsUpdateAssetBundleList)i_connection;
            isUpdated = castedConnection.IsUpdated;
        });

        // Checked once per frame until the connection callback sets the bit.
        while (!updateProcessFlag.IsOn((uint)UpdateProcess.UpdateChecked))
        {
            if (!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerConnection())
            {
                UpdateRequestPostProcess();
                yield break;
            }
            yield return null;
        }

        if (isUpdated)
        {
            var callback = new AssetBundleManager.Callback();
            callback.gameObject = gameObject;
            // The manager gets this object and the method name, and OnCallbaclListUpdated then
            // sets the Updated bit that the loop below waits for.
            callback.function = new System.Action(OnCallbaclListUpdated).Method.Name;
            SingletonMonoBehaviour<AssetBundleManager>.Instance.DownloadAssetBundleList(callback);

            while (!updateProcessFlag.IsOn((uint)UpdateProcess.Updated))
            {
                if (!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerConnection())
                {
                    UpdateRequestPostProcess();
                    yield break;
                }
                yield return null;
            }
        }

        if (callbacks != null)
        {
            callbacks();
            // Cleared after the call so the same callbacks are not invoked again;
            // UpdateRequestPostProcess clears it as well.
            callbacks = null;
        }

        UpdateRequestPostProcess();

        yield return null;
    }

    private void OnCallbaclListUpdated()
    {
        updateProcessFlag.Add((uint)UpdateProcess.Updated);
    }

    private void UpdateRequestPostProcess()
    {
        updateProcessFlag.Clear();
        requestProcess = null;
        callbacks = null;
    }
}
