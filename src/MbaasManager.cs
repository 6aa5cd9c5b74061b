/*
 * Registers the device with the NCMB push backend and keeps its installation record in step with
 * the game's invite id and receive setting. Initialize creates the NCMBManager and NCMBSettings
 * objects and hooks the registration and notification callbacks. SaveInstallation starts a
 * coroutine that waits for registration, fetches the device token, writes changed fields and
 * saves, merging with the server record when the save fails with the duplicate code. A bit set in
 * installationSavingProcessFlags makes save coroutines take turns and carries the registration
 * outcome to them. SendPushNotification targets installations by invite id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NCMB;

/// <summary>
/// MbaasManager
/// 
/// Mobile BackEnd System as a Service を使用する為のマネージャスクリプト
/// （このスクリプトは難読化防止等の図りたいので、プレハブからの参照取得や、クラスの横断参照をしないこと）
/// </summary>
public class MbaasManager : SingletonMonoBehaviour<MbaasManager> {

  #region Public Member Variable

  /// <summary>
  /// Field names in the installation record; the save coroutine writes all four, and
  /// SendPushNotification queries on the invite id and receive flag.
  /// </summary>
  public static readonly string FIELD_KEY_DEVICE_TOKEN = "deviceToken";

  public static readonly string FIELD_KEY_APPLICATION_NAME = "applicationName";

  public static readonly string FIELD_KEY_PUSH_TYPE = "pushType";

  public static readonly string FIELD_KEY_INVITE_ID = "inviteId";

  public static readonly string FIELD_KEY_IS_READY_FOR_RECEIVE = "isReadyForReceive";

  #endregion


  #region Private/Protected Member Variable

  private NCMBSettings ncmbSettings;

  private NCMBManager ncmbManager;

  /// <summary>
  /// Bits shared by OnRegistration, the save coroutine and the save callbacks; Awake clears them
  /// all, while ResetDevicesSavingProcessFlags clears only the per-save bits, so the registration
  /// bits stay set once set.
  /// </summary>
  private Flag installationSavingProcessFlags = new Flag();

  /// <summary>
  /// INSTALLATIONインスタンスの保存処理は保存完了までに時間がかかり、
  /// 並列で作成されるとDeviceTokenの重複判定が若干ズレタリすることがあるので
  /// （一旦）ビット値制御で同期を取って処理の順序を制御している。
  /// </summary>
  private enum InstallationSavingProcessFlag {

    None = 0,

    Saving = 1 << 0,

    /// <summary>
    /// Set whenever the registration callback runs, success or not; since the reset never removes
    /// it, every save after the first registration passes the registration wait at once.
    /// </summary>
    OnDeviceRegistCalled = 1 << 1,

    OnDeviceRegistSuccess = 1 << 2,

    /// <summary>
    /// Set by every branch of the save callback, including the duplicate path once its merge save
    /// reports back.
    /// </summary>
    OnSaveAsyncCompleted = 1 << 3,

    OnDeplicateInviteIdFindSuccess = 1 << 4,
  }

  #endregion

  #region Unity Lifecycle

  /// <summary>
  /// 初期化
  /// </summary>
  private void Awake ( ) {

    // MbaaSサービスに初期データをセット
    NCMBSettings.ApplicationKey = "YOUR_APPLICATION_KEY";
    NCMBSettings.ClientKey = "YOUR_CLIENT_KEY";
    // Library defaults for domain and API version go into the static settings that Initialize
    // later copies onto the settings component.
    NCMBSettings.DomainURL = NCMB.Internal.CommonConstant.DOMAIN_URL;
    NCMBSettings.APIVersion = NCMB.Internal.CommonConstant.API_VERSION;

    //  コールバック解除
    NCMBManager.onRegistration = null;
    // Dropping any handlers first means the static events carry only what Initialize adds
    // afterwards.
    NCMBManager.onNotificationReceived = null;

    // 同期フラグクリア
    installationSavingProcessFlags.Clear();
  }

  /// <summary>
  /// 解放処理
  /// </summary>
  private void OnDestroy ( ) {

    // コールバック解除
    if (!ApplicationDetector.IsApplicationQuitting) {
      // Handlers are removed only when the application is not quitting, as ApplicationDetector
      // reports.
      NCMBManager.onRegistration -= OnRegistration;
      NCMBManager.onNotificationReceived -= OnNotificationReceived;
    }
  }

  #endregion

  #region Public Member Function

  /// <summary>
  /// デバイストークン要求結果のコールバック機能
  /// </summary>
  /// <param name="i_errorMessage">エラーメッセージ、正常時は空文字列</param>
  private void OnRegistration ( string i_errorMessage ) {

    // A null or empty message counts as success.
    if ( string.IsNullOrEmpty ( i_errorMessage ) ) {
      Debug.Log ( "MbaasManager OnRegistration Succeeded" );
      installationSavingProcessFlags.Add((uint)InstallationSavingProcessFlag.OnDeviceRegistSuccess);
    }
    else {
      Debug.Log ( "MbaasManager OnRegistration Failed:" + i_errorMessage );
    }

    // The success bit is added before this one, so a coroutine that sees Called already sees the
    // outcome too.
    installationSavingProcessFlags.Add((uint)InstallationSavingProcessFlag.OnDeviceRegistCalled);
  }

  /// <summary>
  /// プッシュ通知を受け取った時のコールバック機能
  /// </summary>
  /// <param name="payload">プッシュ通知の属性</param>
  private void OnNotificationReceived ( NCMBPushPayload payload ) {
    // The payload is only logged.
    Debug.Log ( "MbaasManager OnNotificationReceived" );
  }

  /// <summary>
  /// 初期化
  /// </summary>
  public void Initialize ( ) {

    //  インスタンス生成
    if ( ncmbManager == null ) {
      // Only the first call creates the manager and adds the handlers, so repeated calls neither
      // duplicate objects nor double the handlers.
      GameObject managerObj = new GameObject ( "NCMBManager" );
      ncmbManager = managerObj.AddComponent<NCMBManager>();

      //  コールバックの設定
      NCMBManager.onRegistration += OnRegistration;
      NCMBManager.onNotificationReceived += OnNotificationReceived;
    }

    if ( ncmbSettings == null ) {
      // The object starts inactive so every field is filled before it is activated, because Unity
      // runs Awake on a component of an inactive object only when it becomes active.
      GameObject settingsObj = new GameObject ( "NCMBSettings" );
      settingsObj.SetActive ( false );
      ncmbSettings = settingsObj.AddComponent<NCMBSettings>();
      ncmbSettings.applicationKey = NCMBSettings.ApplicationKey;
      ncmbSettings.clientKey = NCMBSettings.ClientKey;
      ncmbSettings.domainURL = NCMBSettings.DomainURL;
      ncmbSettings.apiVersion = NCMBSettings.APIVersion;
      ncmbSettings.usePush = true;
      ncmbSettings.useAnalytics = true;
      ncmbSettings.responseValidation = false;
      settingsObj.SetActive ( true );
    }

    // （アプリケーション固有）設定を格納
    NCMBManager.installationDefaultProperty["applicationName"] = "derbyimpact";
  }

  /// <summary>
  /// インストレーション保存
  /// </summary>
  public void SaveInstallation ( string i_inviteId , bool i_isReadyForReceive ) {

    // インストレーション保存処理を開始
    StartCoroutine ( InstallationSavingProcess ( i_inviteId , i_isReadyForReceive ) );
  }

  /// <summary>
  /// 招待応答されたユーザーにプッシュ通知を送信する。
  /// </summary>
  public void SendPushNotification ( string i_title , string i_message , List<string> i_targetInviteIds ) {

    // Builds a where condition; for ids ["a","b"] it becomes
    // {"inviteId":{"$in":["a","b"]},"isReadyForReceive":true}, so only receivers ready for it get
    // the message.
    Dictionary<string, object> condition = new Dictionary<string, object>();

    Dictionary<string, object> innerCondition = new Dictionary<string, object>();

    innerCondition = new Dictionary<string, object>();
    innerCondition["$in"] = i_targetInviteIds;
    condition[FIELD_KEY_INVITE_ID] = innerCondition;

    condition[FIELD_KEY_IS_READY_FOR_RECEIVE] = true;

    NCMBPush push = new NCMBPush();

    push.SearchCondition = condition;
    push.Title = i_title;
    push.Message = i_message;
    push.ContentAvailable = false;
    // The badge is set to 1 rather than incremented, and no content-available push is sent.
    push.Badge = 1;
    push.BadgeIncrementFlag = false;

    // The send result is not observed here.
    push.SendPush();

  }

  /// <summary>
  /// インストレーションインスタンスの更新
  /// </summary>
  /// <typeparam name="T">値の型がGeneric</typeparam>
  /// <param name="i_key">フィールドキー</param>
  /// <param name="i_value">変更値（フィールドに登録するデータでもある）</param>
  public void UpdateInstallation<T> ( string i_key , T i_value ) {

    // IsModifiedInstallationField writes the new value into this installation, so the SaveAsync
    // below sends it; when the value already matches, no request is made.
    NCMBInstallation installation = NCMBInstallation.getCurrentInstallation();

    // installationインスタンスのフィールドに変更があるかを判定する
    bool hasModifiedInstallation = IsModifiedInstallationField ( installation , i_key , i_value );

    // 変更がないなら即終了（処理が完了）
    if ( !hasModifiedInstallation ) {
      return;
    }

    // 変更があるならその変更を保存する
    installation.SaveAsync();
  }

  /// <summary>
  /// デバイストークンを取得する（これで取得しないとデバイストークンがnull/空になる可能性あり）
  /// </summary>
  /// <param name="i_callback">取得処理が終わった後に使う関数オブジェクト</param>
  public void RequestGetDeviceToken ( System.Action<string> i_callback ) {

    NCMBInstallation installation = NCMBInstallation.getCurrentInstallation();
    // The error argument is not passed on; the callback gets whatever token arrives, and a null
    // callback means nothing runs.
    installation.GetDeviceToken( delegate(string i_token, NCMBException i_error) {
      if(i_callback == null) { return; }
      i_callback( i_token);
    } );
  }

  #endregion

  #region Private/Protected Member Function

  /// <summary>
  /// 端末のプッシュ登録情報の保存処理
  /// </summary>
  private System.Collections.IEnumerator InstallationSavingProcess ( string i_inviteId , bool i_isReadyForReceive ) {

    // 他の処理と競合して意図しない処理が行われないように先約処理の完了を待つ

    while ( installationSavingProcessFlags.IsOn ( (uint)InstallationSavingProcessFlag.Saving ) ) {
      // Waits, a frame at a time, while another save coroutine holds the Saving bit.
      yield return null;
    }

    // （これより下は必要になるまでに時間がかかるので）処理をロックして回す

    installationSavingProcessFlags.Add ( (uint)InstallationSavingProcessFlag.Saving );

    // （処理をロックしたので）アプリデバイス登録呼び出しを待つ

    while ( !installationSavingProcessFlags.IsOn ( (uint)InstallationSavingProcessFlag.OnDeviceRegistCalled ) ) {
      // Waits for OnRegistration; if registration already happened earlier, the kept bit lets this
      // pass at once.
      yield return null;
    }

    // （処理をロックしたので）アプリデバイス登録処理のエラーを判定する

    if ( !installationSavingProcessFlags.IsOn ( (uint)InstallationSavingProcessFlag.OnDeviceRegistSuccess ) ) {
      // A failed registration ends this save and releases the Saving bit.
      Debug.Log ( "InstallationSavingProcess : device regist failed." );
      ResetDevicesSavingProcessFlags();
      yield break;
    }

    // 現在のインストレーションインスタンスを取得

    NCMBInstallation currentInstallation = NCMBInstallation.getCurrentInstallation();

    // 端末のデバイストークンを取得（Callbackはこれを促すための空デリゲートを生成して渡している）
    // 　ここで取得しておかないと保存時にデバイストークンがnull/空で保存される可能性があり、後に影響があるため必ず取得する！

    string currentDeviceToken = string.Empty;
    bool hasDeviceToken = false;
    // The delegate sets captured locals, and the loop below polls them each frame until the token
    // arrives.
    RequestGetDeviceToken ( delegate ( string i_token ) {
      hasDeviceToken = true;
      currentDeviceToken = i_token;
      Debug.Log ( "MbaasManager InstallationSavingProcess CurrentDeviceToken : " + currentDeviceToken );
     } );

    // （処理をロックしたので）デバイストークン取得待ち

    while ( !hasDeviceToken ) {
      yield return null;
    }

    // フィールド変更があるながどうかの判定

    bool isModified = false;
    // The non-short-circuit |= runs every call, so all four fields are written into the
    // installation even after one has already changed; with || a changed token would leave the
    // invite id unwritten.
    isModified |= IsModifiedInstallationField ( currentInstallation , FIELD_KEY_DEVICE_TOKEN , currentDeviceToken );
    isModified |= IsModifiedInstallationField ( currentInstallation , FIELD_KEY_PUSH_TYPE , GetPushNameEachPlatform() );
    isModified |= IsModifiedInstallationField ( currentInstallation , FIELD_KEY_INVITE_ID , i_inviteId);
    isModified |= IsModifiedInstallationField ( currentInstallation , FIELD_KEY_IS_READY_FOR_RECEIVE , i_isReadyForReceive);

    // 変更がないなら即終了（この場合は処理完了ということになる）

    if ( !isModified ) {
      // Nothing changed, so no request is sent and the lock is released.
      Debug.Log ( "MbaasManager InstallationSavingProcess : Installation not modified." );
      ResetDevicesSavingProcessFlags();
      yield break;
    }

    // ここで条件を満たしているので保存リクエスト

    NCMBException saveAsyncError = null;
    // Every branch sets OnSaveAsyncCompleted; saveAsyncError, read after the wait, decides the
    // outcome.
    currentInstallation.SaveAsync( delegate(NCMBException i_saveError) {
      saveAsyncError = i_saveError;

      if ( saveAsyncError == null) {
        Debug.Log( "MbaasManager InstallationSavingProcess : SaveAsync complated." );
        installationSavingProcessFlags.Add ( (uint)InstallationSavingProcessFlag.OnSaveAsyncCompleted );
        return;
      }

      // On this code the save is retried through the merge, and saveAsyncError is replaced by the
      // merge result, so a successful merge counts as success.
      if ( saveAsyncError.ErrorCode == "E409001" ) {
        //  インストールIDが重複しています
        Debug.Log ( "MbaasManager InstallationSavingProcess : ErrorCode " + saveAsyncError.ErrorCode );
        MergeDeplicateDeviceTokenObject ( currentInstallation , currentDeviceToken , delegate ( NCMBException i_mergeSaveError ) {
          saveAsyncError = i_mergeSaveError;
          installationSavingProcessFlags.Add ( (uint)InstallationSavingProcessFlag.OnSaveAsyncCompleted );
        } );
      }
      else {
        Debug.Log ( "MbaasManager InstallationSavingProcess : ErrorCode " + saveAsyncError.ErrorCode );
        installationSavingProcessFlags.Add ( (uint)InstallationSavingProcessFlag.OnSaveAsyncCompleted );
      }
    } );

    // （処理をロックしたので）処理完了待ち

    while (!installationSavingProcessFlags.IsOn( (uint)InstallationSavingProcessFlag.OnSaveAsyncCompleted)) {
      // Polls each frame until a save branch reports completion.
      yield return null;
    }

    // 終了

    if ( saveAsyncError != null ) {
      // Both endings release the lock through the reset.
      ResetDevicesSavingProcessFlags();
      yield break;
    }

    Debug.Log ( "MbaasManager InstallationSavingProcess : Saving Success." );
    ResetDevicesSavingProcessFlags();
  }

  /// <summary>
  /// デバイス保存プロセスのフラグをリセットする
  /// </summary>
  private void ResetDevicesSavingProcessFlags ( ) {
    // Clears only the per-save bits; the registration bits are kept.
    installationSavingProcessFlags.Remove ( (uint)InstallationSavingProcessFlag.Saving );
    installationSavingProcessFlags.Remove ( (uint)InstallationSavingProcessFlag.OnSaveAsyncCompleted );
    installationSavingProcessFlags.Remove ( (uint)InstallationSavingProcessFlag.OnDeplicateInviteIdFindSuccess );
  }

  /// <summary>
  /// 引数で指定した１つのinviteIdに該当するInvitationインスタンスのクエリを取得。
  /// </summary>
  /// <param name="i_inviteId">InviteIDの文字列。</param>
  /// <param name="i_currentDeviceToken">デバイストークンの文字列。</param>
  /// <param name="i_callback">検索結果を受け取るコールバック。</param>
  private void FindDeplicateInviteIdObject ( string i_inviteId , string i_currentDeviceToken , System.Action<List<NCMBInstallation>> i_callback ) {

    // With no token the callback receives null and no query is sent.
    if ( string.IsNullOrEmpty ( i_currentDeviceToken ) ) {
      if ( i_callback != null ) {
        i_callback ( null );
      }

      return;
    }

    NCMBQuery<NCMBInstallation> query = NCMBInstallation.GetQuery();
    query.WhereEqualTo( FIELD_KEY_INVITE_ID, i_inviteId);

    // ネットワーク通信で検索し、コールバック処理内でdeviceTokenの条件で絞り込む
    // （絞り込み方法が不明でdeviceTokenでの絞り込みは出来ないようなので最初から全取得している）
    query.FindAsync( delegate(List<NCMBInstallation> i_results, NCMBException i_findError) {
      // Keeps the results whose token, read through GetDeviceToken, differs from the current one.
      List<NCMBInstallation> deplicateInstallations = i_results.Where(x => {
        string token = string.Empty;
        x.GetDeviceToken(delegate(string i_token, NCMBException i_error) {
          token = i_token;
        } );
        return token != i_currentDeviceToken;
      } ).ToList();

      if(i_callback != null) {
        i_callback( deplicateInstallations);
      }
    } );
  }

  /// <summary>
  /// デバイストークンが重複しているInstallationインスタンスを検索してマージする。
  /// </summary>
  /// <param name="i_currentInstallation">現在のInstallationインスタンス。</param>
  /// <param name="i_currentDeviceToken">デバイストークンの文字列。</param>
  /// <param name="i_callback">処理完了時に呼ぶコールバック（エラーがなければnull）。</param>
  private void MergeDeplicateDeviceTokenObject ( NCMBInstallation i_currentInstallation, string i_currentDeviceToken, System.Action<NCMBException> i_callback) {

    NCMBQuery<NCMBInstallation> query = NCMBInstallation.GetQuery();
    // Looks up the server record that already holds this device token.
    query.WhereEqualTo( "deviceToken", i_currentDeviceToken);
    query.FindAsync( delegate(List<NCMBInstallation> i_results, NCMBException i_findError) {

      // On success the first match's object id is copied onto the current installation, so its
      // SaveAsync updates that record instead of creating another.
      if(i_findError == null) {

        // 見つかったデータのオブジェクトIDをセットする（クラウドサーバ上にあるinstallationDBと結び付けている）
        i_currentInstallation.ObjectId = i_results[0].ObjectId;

        // 見つかったデータを更新する
        i_currentInstallation.SaveAsync(delegate (NCMBException updateError) {
          // The update error, or null, goes back to the save coroutine's callback.
          i_callback(updateError);
        } );

      }
      else if ( i_callback != null) {
        // A query error is passed back unchanged.
        i_callback(i_findError);
      }
    });
  }

  /// <summary>
  /// インストレーションインスタンスのキーに対する値の変更有無
  /// </summary>
  /// <param name="i_installation">インストレーションインスタンス（書き換えられる）</param>
  /// <param name="i_key">キー（フィールド名）</param>
  /// <param name="i_value">フィールド保存値</param>
  /// <returns>変更検知格納値の比較結果</returns>
  private bool IsModifiedInstallationField<T> ( NCMBInstallation i_installation , string i_key , T i_value ) {

    // キーが存在しないなら
    if ( !i_installation.ContainsKey ( i_key ) ) {
      // A missing key is added with the value and counts as a change.
      i_installation.Add ( i_key , i_value );
      Debug.Log ( string.Format ( "IsModifiedInstallationField Installation new field : Key = {0}, Value = {1}" , i_key , i_value ) );
      return true;
    }

    //  比較
    var value = ( T )i_installation[i_key];
    // EqualityComparer<T>.Default uses T's own equality; a stored false against a passed true
    // differs, so true is written and the method returns true.
    if ( !EqualityComparer<T>.Default.Equals ( i_value , value ) ) {
      i_installation[i_key] = i_value;
      Debug.Log ( string.Format ( "IsModifiedInstallationField Installation modified field : Key = {0}, Value = {1} to {2}" , i_key , value , i_value ) );
      return true;
    }

    Debug.Log ( string.Format ( "IsModifiedInstallationField Installation not modified : Key = {0}, Value = {1}" , i_key , i_value ) );
    return false;
  }

  /// <summary>
  /// プラットホームに応じたpushType名を取得
  /// </summary>
  private string GetPushNameEachPlatform(){
    // The same push type is returned on every platform.
    return "fcm";//Android
  }

  #endregion
}
