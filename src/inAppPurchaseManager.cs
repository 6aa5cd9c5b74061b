/*
 * Runs Google Play in-app billing for a web page shown in a webView, passing results back to the
 * page as JavaScript calls and showing native dialogs on errors. Awake registers the billing
 * events, then the page drives the flow. setProductData queries the store inventory and sends each
 * product to the page. requestProductPurchase asks the game server for a sequence id, then starts
 * the store purchase, sends the signed receipt to the server, and consumes the product once the
 * server answers with complete data. jsonProductIDs and jsonRequestProductData link these
 * asynchronous steps, so a purchase request only works after a successful inventory query.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Prime31;

using UnityEngine;

/// <summary>
/// Manager for inAppPurchaseManager.
/// </summary>
public class inAppPurchaseManager : SingletonMonoBehaviour<inAppPurchaseManager>
{
	/// <summary>
	/// Target of every EvaluateJS call. While it is null, page notifications are dropped, but
	/// dialogs still appear.
	/// </summary>
	public webView mainWebView;
	/// <summary>
	/// Filled from the server's billing-request response; an empty value stops the purchase before
	/// the store is contacted.
	/// </summary>
	private string requestSequenceId = string.Empty;
	private string requestTransactionId = string.Empty;

	/// <summary>
	/// Object keyed by productId; each value holds productId, type, price, title and description.
	/// It stays null until an inventory query returns at least one sku.
	/// </summary>
	private JSONObject jsonProductIDs;
	/// <summary>
	/// Entry of jsonProductIDs for the product being bought. callBackFuncRequest reads its
	/// productId and consumePurchaseSucceededEvent reads its price.
	/// </summary>
	private JSONObject jsonRequestProductData;
	
	/// <summary>
	/// Records whether the handlers are attached, so setCallBacks and destroyCallBacks each act
	/// only once per attach or detach.
	/// </summary>
	private bool setCallbackFlag = false;
	
	public void init() {
		Debug.Log("inAppPurchaseObject init.");
		setCallBacks();
		GoogleIAB.init("dummy");
		// Signatures are not checked on the device; the signed data and signature go to the server
		// in sendComplatePurchase.
		GoogleIAB.setAutoVerifySignatures( false );
	}
	
	/// <summary>
	/// init runs here so the billing events are subscribed before any page call can start a query
	/// or purchase.
	/// </summary>
	void Awake() {
		init();
	}
	
	void OnDestroy() {
		Debug.Log("inAppPurchaseObject destracta.");
		destroyCallBacks();
	}
	
	public void setWebview(webView webview){
		Debug.Log("inAppPurchaseObject setWebview.");
		mainWebView = webview;
	}
	
	/// <summary>
	/// Without a web view this returns quietly, so page error functions never run and only the
	/// native dialog reports the problem.
	/// </summary>
	public void EvaluateJS(string javascript){
		if(mainWebView!=null){
			mainWebView.myWebview.EvaluateJS(javascript);
		}
	}
	
	public void setCallBacks() {
		
		Debug.Log( "inAppPurchaseObject setCallBacks" );
		// A second call returns here; subscribing again would make every billing event run its
		// handler twice.
		if(setCallbackFlag){
			return;
		}
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		
		setCallbackFlag = true;

		Debug.Log( "inAppPurchaseObject setCallBacks end" );
	}
	
	public void destroyCallBacks() {
		
		Debug.Log( "inAppPurchaseObject destroyCallBacks" );
		// Returns if nothing is attached, so calling this twice (or from OnDestroy after an
		// explicit call) does not fail.
		if(!setCallbackFlag){
			return;
		}
		
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		
		setCallbackFlag = false;

		Debug.Log( "inAppPurchaseObject destroyCallBacks end." );
	}
	
	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
	}

	private void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
	}

	//products.json取得処理
	public void setProductData(string productList){
		requestProductData(productList);
	}
	
	private void requestProductData(string productList)
	{
		Debug.Log( "inAppPurchaseObject requestProductData." );
		// Expects JSON such as {"product":["a","b"]}; each element's string value becomes one sku
		// id, giving queryInventory(["a","b"]).
		JSONObject jsonResult = new JSONObject( productList, -2, false, false );
		JSONObject jsonProductList = JsonUtility.getByJsonToJSONObject( jsonResult, "product" );
	
		var ids = new List<string>();
		
		foreach( JSONObject product in jsonProductList.list ){
			ids.Add(product.str);
			Debug.Log( "inAppPurchaceObject requestProductData product id : " + product.str );
		}
		
		// Asynchronous: the answer arrives in queryInventorySucceededEvent or
		// queryInventoryFailedEvent.
		GoogleIAB.queryInventory(ids.ToArray());
	}
	
	/// <summary>
	/// Shared failure path for inventory queries, reported to the page as code 3.
	/// </summary>
	void requestProductDataFailedEvent( string error )
	{
		Debug.Log( "inAppPurchaceObject productListRequestFailed: " + error );
		EvaluateJS("errorProductListNotFound(3);");
		NativeDiaLogObject.ShowDialog( "通信エラー", "Dメダルリストの取得に失敗しました。電波状況を確認して再度お試しください。(E03)", "閉じる", null );
	}

	private void queryInventorySucceededEvent( List<GooglePurchase> productList, List<GoogleSkuInfo> skus )
	{
		Debug.Log( "inAppPurchaseObject queryInventorySucceededEvent." );
		// A null sku list reports code 1 and an empty list reports code 2. Both return before
		// jsonProductIDs is replaced, so an earlier product map stays in use.
		if ( skus == null ) {
			Debug.Log( "productList.Count Null." );
			EvaluateJS("errorProductListNotFound(1);");
			NativeDiaLogObject.ShowDialog( "通信エラー", "Dメダルリストの取得に失敗しました。電波状況を確認して再度お試しください。(E01)", "閉じる", null );
			return;
		}
		if(skus.Count <= 0){
			Debug.Log( "productList.Count Zero." );
			EvaluateJS("errorProductListNotFound(2);");
			NativeDiaLogObject.ShowDialog( "通信エラー", "Dメダルリストの取得に失敗しました。電波状況を確認して再度お試しください。(E02)", "閉じる", null );
			return;
		}

		//========================
		//Dボタン関連
		JSONObject jsonOrigin = new JSONObject(JSONObject.Type.OBJECT);

		// For each sku, one entry is added to the map and one showMedalList call is sent, e.g.
		// showMedalList({"__PRODUCT__":"a","__PRICE__":"$1.99","__FLAG__":true}).
		foreach (Prime31.GoogleSkuInfo sku in skus) {
			JSONObject jsonValue = new JSONObject(JSONObject.Type.OBJECT);
			jsonValue.AddField("productId", sku.productId);
			jsonValue.AddField("type", sku.type);
			jsonValue.AddField("price", sku.price);
			jsonValue.AddField("title", sku.title);
			jsonValue.AddField("description", sku.description);
			jsonOrigin.AddField(sku.productId, jsonValue);

			JSONObject jsonString = new JSONObject(JSONObject.Type.OBJECT);
			jsonString.AddField("__PRODUCT__", sku.productId);
			jsonString.AddField("__PRICE__", sku.price);
			jsonString.AddField("__FLAG__", true);
			EvaluateJS("showMedalList("+jsonString.ToString()+");");
		}
		jsonProductIDs = jsonOrigin;
		
		// productList holds owned purchases that have not been consumed. Only the first is resumed
		// through the server step, and stopNowLoading is sent only when none are pending.
		if(productList.Count > 0){
			NativeDiaLogObject.ShowDialog( "確認", "Dメダルの購入手続きが完了していません。購入処理を再開します。", "OK", null );
			sendComplatePurchase(productList[0]);
		}else{
			EvaluateJS("stopNowLoading();");
		}
		//========================
	}
	
	private void queryInventoryFailedEvent( string error )
	{
		requestProductDataFailedEvent( error );
	}
	
	public void requestProductPurchase(string productData){
		Debug.Log( "inAppPurchaseObject requestProductPurchase." );
		requestStart(productData);
	}

	private void requestStart(string productData){

		Debug.Log( "inAppPurchaseObject requestStart." );

		// No inventory has been loaded yet, so no sku name can be resolved.
		if(jsonProductIDs == null){
			Debug.Log( "inAppPurchaseObject requestStart None product Id's." );
			EvaluateJS("errorProductNotFound(1);");
			NativeDiaLogObject.ShowDialog( "通信エラー", "通信に失敗しました。電波状況を確認して再度お試しください。(E01)", "閉じる", null );
			return;
		}

		// productData carries "product" (the key into jsonProductIDs) and "currencyCode" (sent to
		// the server).
		JSONObject jsonProductData = new JSONObject(productData, -2, false, false);
		string requestSkuName = JsonUtility.getByJsonToString(jsonProductData , "product", string.Empty );
		string requestCurrencyCode = JsonUtility.getByJsonToString(jsonProductData , "currencyCode", string.Empty );
		
		Debug.Log( "inAppPurchaseObject requestStart request ids. " + requestSkuName );

		// Overwritten on every request. On a miss it becomes null, and code 2 is reported without
		// a dialog.
		jsonRequestProductData = JsonUtility.getByJsonToJSONObject( jsonProductIDs, requestSkuName );
		if(jsonRequestProductData == null){
			Debug.Log( "inAppPurchaseObject requestStart None Product." );
			EvaluateJS("errorProductNotFound(2);");
			return;
		}
		
		string requestProductId = JsonUtility.getByJsonToString(jsonRequestProductData , "productId", string.Empty );
		
		// 購入リクエスト
		HttpConnectionBillingRequest httpConnectionObject = new HttpConnectionBillingRequest();
		httpConnectionObject.initSendData( requestCurrencyCode, requestProductId );
		// The server response comes back in callBackFuncRequest.
		LayerConnection.ConnectionStart( httpConnectionObject, callBackFuncRequest );
	}
	
	void callBackFuncRequest(HttpConnectionScriptBase _script)
	{
		Debug.Log( "inAppPurchaseObject callBackFuncRequest." );
		// A null script means the connection failed or was cut off.
		HttpConnectionBillingRequest script = (HttpConnectionBillingRequest)_script;
		// script が null なら通信エラーとか通信オフ（バックグラウンド）
		if( script == null )
		{
			Debug.Log( "inAppPurchaseObject callBackFuncRequest script error." );
			EvaluateJS("errorProductNotFound(3);");
			NativeDiaLogObject.ShowDialog( "通信エラー", "通信に失敗しました。電波状況を確認して再度お試しください。(E03)", "閉じる", null );
			return;
		}

		// product request　購入リクエスト
		requestSequenceId = script.sequenceId;
		// An empty sequence id counts as a server failure, and the store purchase is never
		// started.
		if(requestSequenceId == string.Empty){
			Debug.Log( "inAppPurchaseObject callBackFuncRequest requestSequenceId error." );
			EvaluateJS("errorProductError(1);");
			NativeDiaLogObject.ShowDialog( "通信エラー", "データの取得に失敗しました。電波状況を確認して再度お試しください。(E03)", "閉じる", null );
			return;
		}
		string productId = JsonUtility.getByJsonToString(jsonRequestProductData , "productId", string.Empty );
		// quantity is only logged; the store call buys a single productId.
		int quantity = script.quantity;
		Debug.Log( "inAppPurchaseObject callBackFuncRequest productId : " + productId );
		Debug.Log( "inAppPurchaseObject callBackFuncRequest quantity  : " + quantity );
		// The result arrives in purchaseSucceededEvent or purchaseFailedEvent.
		GoogleIAB.purchaseProduct(productId);
	}
	
	private void purchaseCanceledResponse( string error )
	{
		Debug.Log( "inAppPurchaceObject purchase cancelled with error: " + error );
		EvaluateJS("canceledPurchaseConnection(1);");
		NativeDiaLogObject.ShowDialog( "購入キャンセル", "商品の購入は完了しませんでした", "閉じる", null );
	}
	
	private void purchaseFailedResponse( string error )
	{
		Debug.Log( "inAppPurchaceObject purchase failed with error: " + error );
		EvaluateJS("errorPurchaseConnection(2);");
		NativeDiaLogObject.ShowDialog( "通信エラー", "通信に失敗しました。電波状況を確認して再度お試しください。(PE03)", "閉じる", null );
	}
	
	/// <summary>
	/// 購入時処理
	/// </summary>
	private void purchaseSucceededEvent( Prime31.GooglePurchase purchase )
	{
		Debug.Log( "inAppPurchaceObject purchaseSucceededEvent: " + purchase );
		if ( purchase == null ) {
			Debug.Log( "inAppPurchaseObject purchaseSucceededEvent script error." );
			EvaluateJS("errorPurchaseConnection(1);");
			NativeDiaLogObject.ShowDialog( "通信エラー", "プロダクト情報の取得に失敗しました。電波状況を確認して再度お試しください。(E01)", "閉じる", null );
			return;
		}
		sendComplatePurchase(purchase);
	}
	
	/// <summary>
	/// Reached both from a new purchase and from resuming a pending purchase. In the resume path
	/// jsonRequestProductData may still be null, so it is looked up by the purchase's productId to
	/// give the later price lookup data.
	/// </summary>
	private void sendComplatePurchase(Prime31.GooglePurchase purchase)
	{
		
		// Both the receipt JSON and its signature are Base64 encoded before being handed to the
		// server request.
		string inappSignedData = UtilityFunction.StringConvertBase64Encode(purchase.originalJson);
		string inappSignature = UtilityFunction.StringConvertBase64Encode(purchase.signature);
		// 購入完了

		if ( jsonRequestProductData == null) {
			jsonRequestProductData = JsonUtility.getByJsonToJSONObject( jsonProductIDs, purchase.productId );
		}
		
		HttpConnectionBillingComplete httpConnectionObject = new HttpConnectionBillingComplete();
		httpConnectionObject.initSendData( inappSignedData, inappSignature );
		LayerConnection.ConnectionStart( httpConnectionObject, callBackFuncComplete );
	}
	
	private void purchaseFailedEvent( string error, int response )
	{
		// -1005 is treated as a user cancel; every other response code shows the PE03 failure
		// dialog.
		if ( response == -1005 ) {
			purchaseCanceledResponse( error );
		} else {
			purchaseFailedResponse( error );
		}
	}
	
	void callBackFuncComplete(HttpConnectionScriptBase _script)
	{
		Debug.Log( "inAppPurchaseObject callBackFuncComplete." );
		HttpConnectionBillingComplete script = (HttpConnectionBillingComplete)_script;
		// script が null なら通信エラーとか通信オフ（バックグラウンド）
		if( script == null )
		{
			Debug.Log( "inAppPurchaseObject callBackFuncComplete script error." );
			EvaluateJS("errorCompleteConnection(1);");
			NativeDiaLogObject.ShowDialog( "通信エラー", "通信に失敗しました。電波状況を確認して再度お試しください。(PE01)", "閉じる", null );
			return;
		}
		// All four fields must be non-empty. Otherwise PE02 is shown and the product is not
		// consumed, so it stays owned and can return in productList on a later inventory query,
		// which resumes it.
		string sequenceId 	= script.sequenceId;
		string productId 	= script.productId;
		string transactionId= script.transactionId;
		string purchaseAt	= script.purchaseAt;

		//正直ここでの通信エラーは無視してもいいかもしれない。（ボーナスメダルがつかない場合がある（らしい))
		//レート改善が明確になるまでは厳密に処理したほうがいいが...
		if( sequenceId == string.Empty || productId == string.Empty || transactionId == string.Empty || purchaseAt == string.Empty)
		{
			Debug.Log( "inAppPurchaseObject callBackFuncComplete script error." );
			EvaluateJS("errorCompleteConnection(1);");
			NativeDiaLogObject.ShowDialog( "通信エラー", "通信に失敗しました。電波状況を確認して再度お試しください。(PE02)", "閉じる", null );
			return;
		}
		
		//サーバーとの通信が成功したら、実際にはDボタンを消費する
		GoogleIAB.consumeProduct(productId);
	}
	
	private void consumePurchaseSucceededEvent( Prime31.GooglePurchase purchase )
	{
		Debug.Log( "inAppPurchaceObject consumePurchaseSucceededEvent product: " + purchase.productId );

		//AppInsightにPopROコードを送信
		string purchasePoints = JsonUtility.getByJsonToString(jsonRequestProductData , "price", string.Empty );
		if(purchasePoints != string.Empty){
			purchasePoints = Regex.Replace(purchasePoints, @"[^0-9]", "");
		}
		ApplicationInsight.SendPurchaseFinished(purchase.productId, purchase.orderId, purchasePoints);

		//Webに結果を通知
		string escapedProductId = ( purchase.productId ?? string.Empty ).Replace( "\\", "\\\\" ).Replace( "'", "\\'" );
		EvaluateJS("successPurchaseConnection('"+escapedProductId+"');");
		NativeDiaLogObject.ShowDialog( "ご購入ありがとうございます", "商品の購入が完了致しました", "閉じる", null );
	}
	
	private void consumePurchaseFailedEvent( string error )
	{
		// Consume failures are routed as code -1005, so they show the cancel dialog rather than
		// the failure dialog.
		purchaseFailedEvent( error, -1005 );// or -1007
    }
	
	private void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		// Only logs; the purchase is not sent to the server from this event.
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent." );
    }
}
