/*
 * Shows the dialogs fetched from the server one after another, then hands control back to the
 * layer. InitManager stores the layer and starts the request; the callback keeps the returned
 * queue and shows its first dialog. Each dialog's callback checks the queue again, so the next
 * dialog opens only after the previous one closes. Once the queue is empty, the layer is told to
 * set its next-week flag and this object destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;

public class CommonUtpDialogManager : MonoBehaviour
{
	public class UtpData
	{
		public int dialogId;
		public string jsonString;
	}
	public Queue utpDataQueue;
	private GameObject layerGameObject;
	private FarmEventManager farmEventManager;
	private void Start()
	{
	}
	private void Update()
	{
	}
	public void InitManager(GameObject _layerGameObject, FarmEventManager _farmEventManager)
	{
		this.layerGameObject = _layerGameObject;
		this.farmEventManager = _farmEventManager;
		this.UtpDataGetConnection();
	}
	private void UtpDataGetConnection()
	{
		HttpConnectionUtpGetData httpConnectionUtpGetData = new HttpConnectionUtpGetData();
		httpConnectionUtpGetData.initSendData();
		HttpConnection.CallBack callBack = new HttpConnection.CallBack(this.ConnectionUtpGetCallBack);
		LayerConnection.ConnectionStart(httpConnectionUtpGetData, callBack);
	}
	public void ConnectionUtpGetCallBack(HttpConnectionScriptBase script)
	{
		HttpConnectionUtpGetData httpConnectionUtpGetData = (HttpConnectionUtpGetData)script;
		this.utpDataQueue = httpConnectionUtpGetData.utpDataQueue;
		this.DialogUtpCheck();
	}
	private void DialogUtpCheck()
	{
		// An empty queue, including one that is empty at the first check, goes straight to Close.
		if (0 < this.utpDataQueue.Count)
		{
			this.DialogUtpConnection((CommonUtpDialogManager.UtpData)this.utpDataQueue.Dequeue());
			return;
		}
		this.Close();
	}
	private void DialogUtpConnection(CommonUtpDialogManager.UtpData utpData)
	{
		GameObject gameObject = DialogUtp.start(this.layerGameObject, -180f, utpData.dialogId, utpData.jsonString);
		DialogUtp component = gameObject.GetComponent<DialogUtp>();
		component.name = "CommonDialogUtp-" + utpData.dialogId + "(Clone)";
		// Closing the dialog calls back DialogUtpConnectionCallBack, which shows the next queued
		// dialog.
		component.setCallBack(base.gameObject, "DialogUtpConnectionCallBack");
	}
	public void DialogUtpConnectionCallBack()
	{
		this.DialogUtpCheck();
	}
	private void Close()
	{
		// The layer is told to carry on before this manager removes itself.
		this.layerGameObject.SendMessage("setSendNextWeekFlag");
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
