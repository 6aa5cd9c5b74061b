/*
 * Keeps a small first-in, first-out cache of loaded AssetBundles, keyed by bundle name, and gives
 * them to LoadedCallback requests. Load serves a cached bundle at once, or starts a load through
 * AssetBundleManager if none is running for that key. If a load is already running, it queues the
 * callback in duplicateRequestsList. When a new load completes, OnNewLoadCompleted evicts the
 * oldest entry if the bank is full, banks the bundle and notifies the queued callbacks.
 * OnLostSendTarget unloads a bundle whose receiver disappeared and re-issues the newest
 * still-valid queued request for that key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleTemporaryContainer
{
    /// <summary>
    /// Pairs a key with either a downloaded AssetBundle or a local GameObject; UnloadAsset only
    /// ever touches the AssetBundle.
    /// </summary>
    public class AssetContainer
    {
        public AssetContainer(string i_key, AssetBundle i_asset)
        {
            this.Key = i_key;
            this.Asset = i_asset;
        }

        public AssetContainer(string i_key, GameObject i_asset)
        {
            this.Key = i_key;
            this.LocalAsset = i_asset;
        }

        public string Key
        {
            get;
            private set;
        }

        public AssetBundle Asset
        {
            get;
            private set;
        }

        public GameObject LocalAsset
        {
            get;
            private set;
        }

        // Unload asset (Memory opening)
        public void UnloadAsset()
        {
            // Unload(false) frees the bundle's own data but leaves objects already loaded from it
            // alive, so instances in use survive eviction.
            if (this.Asset != null)
            {
                this.Asset.Unload(false);
            }
        }
    }

    /// <summary>
    /// With the default of 5, banking a sixth distinct bundle evicts the first one banked.
    /// </summary>
    private const int DefaultCapacity = 5;

    /// <summary>
    /// Ordered oldest first, so index 0 is always the next eviction target.
    /// </summary>
    private List<AssetBundleTemporaryContainer.AssetContainer> bank = new List<AssetBundleTemporaryContainer.AssetContainer>();

    /// <summary>
    /// Callbacks waiting on a key whose load is in progress; they are served in arrival order when
    /// that load completes.
    /// </summary>
    private Dictionary<string, List<AssetBundleManager.LoadedCallback>> duplicateRequestsList = new Dictionary<string, List<AssetBundleManager.LoadedCallback>>();

    public AssetBundleTemporaryContainer()
    {
        this.Capacity = AssetBundleTemporaryContainer.DefaultCapacity;
    }

    public AssetBundleTemporaryContainer(int i_capacity)
    {
        this.Capacity = i_capacity;
    }

    // capacity (max size)
    public int Capacity { get; set; }

    // Load asset (Request order)
    public void Load(string i_assetbundleKey, AssetBundleManager.LoadedCallback i_callback)
    {
        // A null or empty key returns without ever notifying the callback.
        if (string.IsNullOrEmpty(i_assetbundleKey))
        {
            return;
        }

        // Set before branching so every path, including queued requests, reports back here if the
        // receiver is lost.
        i_callback.onLostSendTarget = this.OnLostSendTarget;

        var findContainer = this.FindContainerFromBank(i_assetbundleKey);
        if (findContainer != null)
        {
            // Load is complete
            var isTargetReceivable = i_callback.gameObject.activeSelf && i_callback.gameObject.activeInHierarchy;
            // If the receiver is inactive, only a warning is logged and the callback is never
            // notified, even though the bundle stays cached.
            if (isTargetReceivable)
            {
                i_callback.StoredAssetToParameter<AssetBundle>(findContainer.Asset);
                i_callback.Notify();
            }
            else
            {
                Debug.LogWarning("AssetBundleTemporaryContainer SendMessageTarget is deactivated.");
            }
        }
        else if (!SingletonMonoBehaviour<AssetBundleManager>.Instance.IsLoading(i_assetbundleKey))
        {
            // New load
            i_callback.Parameter.Add("BankKey", i_assetbundleKey);
            // The "BankKey" parameter added just above is how OnNewLoadCompleted learns which key
            // to bank the result under.
            i_callback.AddToBroadCastCallback(this.OnNewLoadCompleted);
            SingletonMonoBehaviour<AssetBundleManager>.Instance.AssetLoadWithoutUnload(i_assetbundleKey, i_callback);
        }
        else
        {
            // Because it is in progress.
            List<AssetBundleManager.LoadedCallback> duplicateRequest = null;
            // The per-key waiting list is created lazily on the first duplicate request.
            if (!this.duplicateRequestsList.TryGetValue(i_assetbundleKey, out duplicateRequest))
            {
                duplicateRequest = new List<AssetBundleManager.LoadedCallback>();
                this.duplicateRequestsList.Add(i_assetbundleKey, duplicateRequest);
            }

            duplicateRequest.Add(i_callback);
        }
    }

    //  Find container from key
    private AssetBundleTemporaryContainer.AssetContainer FindContainerFromBank(string i_key)
    {
        // Linear search returning the first match or null; the bank is bounded by Capacity, so it
        // stays short.
        var container = this.bank.Find(x => x.Key == i_key);

        if (container == null)
        {
            return null;
        }

        return container;
    }

    //  Called when a new load has completed.
    private void OnNewLoadCompleted(Dictionary<string, object> i_parameter)
    {
        AssetBundleTemporaryContainer.AssetContainer destroyContainer;

        // Is there enough capacity
        if (this.bank.Count >= this.Capacity)
        {
            // With Capacity 5 and 5 entries, the entry at index 0 is unloaded and removed, and the
            // Add below brings the count back to 5.
            destroyContainer = this.bank[0];
            destroyContainer.UnloadAsset();
            this.bank.RemoveAt(0);
        }

        // Key extraction
        var bankKey = (string)i_parameter["BankKey"];

        // Asset extraction
        var asset = (AssetBundle)i_parameter["Asset"];
        this.bank.Add(new AssetContainer(bankKey, asset));

        // Notify the requests that waited for the same key
        List<AssetBundleManager.LoadedCallback> duplicateRequest = null;
        // Every waiter receives the same bundle instance. The list is then cleared but its key
        // stays in the dictionary for reuse.
        if (this.duplicateRequestsList.TryGetValue(bankKey, out duplicateRequest))
        {
            foreach (var callback in duplicateRequest)
            {
                callback.StoredAssetToParameter<AssetBundle>(asset);
                callback.Notify();
            }

            duplicateRequest.Clear();
        }
    }

    //  It will be called when you lost your SendMessageTarget.
    private void OnLostSendTarget(string i_assetKey, AssetBundle i_asset)
    {
        // The bundle that was meant for the lost receiver is unloaded, since nothing will take it.
        if (i_asset != null)
        {
            i_asset.Unload(false);
        }

        // Since trying to redo the same request from the beginning
        List<AssetBundleManager.LoadedCallback> duplicateRequest = null;
        // Without queued requests for this key there is nothing to retry.
        if (!this.duplicateRequestsList.TryGetValue(i_assetKey, out duplicateRequest))
        {
            return;
        }

        // Searches from the end for a waiter whose gameObject still exists and whose function name
        // is not empty, preferring the newest request.
        var reverseSearchIndex = duplicateRequest.FindLastIndex(x => x.gameObject != null && x.function != string.Empty);
        if (reverseSearchIndex == -1)
        {
            return;
        }

        // Load runs before RemoveAt, and the index stays valid because Load can only append to
        // this list, never insert before it.
        this.Load(i_assetKey, duplicateRequest[reverseSearchIndex]);
        duplicateRequest.RemoveAt(reverseSearchIndex);
    }

    // Delete all the bundle assets cached. Even if you have loaded.
    public void UnloadAssets()
    {
        // Unloads every banked bundle, then asks Unity to release assets no longer referenced,
        // before the bank is emptied.
        this.bank.ForEach(x => x.UnloadAsset());
        Resources.UnloadUnusedAssets();

        this.bank.Clear();
    }
}
