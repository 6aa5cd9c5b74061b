using UnityEngine;

/// <summary>
/// AndroidデバイスのLocalNotificationを起動するクラス
/// </summary>
public class LocalNotificationPlugin
{
	/// <summary>
	/// 指定した時刻にLocalNotificationを送信させる
	/// </summary>
	/// <param name="i_message">Message.</param>
	/// <param name="i_unixTime">Unix time.</param>
	/// <param name="i_primaryKey">Primary key.</param>
	public static void Send(string i_message, int i_unixTime, int i_primaryKey)
    {
		#if UNITY_EDITOR || UNITY_IPHONE
			return;
		#else
		long mills = UtilityFunction.CurrentTimeMillis() + (i_unixTime * 1000L);

        AndroidJavaClass jc = new AndroidJavaClass("jp.co.lorradex.derbyimpact.localnotification.LocalNotification");
        if (jc == null) {
            return;
        }
		jc.CallStatic("sendLocalNotification", i_message, mills, i_primaryKey);
		#endif
	}
	
	/// <summary>
	/// 指定したLocalNotificationを削除する
	/// </summary>
	/// <param name="i_primaryKey"></param>
    public static void Delete(int i_primaryKey) {
		#if UNITY_EDITOR || UNITY_IPHONE
			return;
		#else
        AndroidJavaClass jc = new AndroidJavaClass("jp.co.lorradex.derbyimpact.localnotification.LocalNotification");
        if (jc == null) {
            return;
        }
		jc.CallStatic("deleteLocalNotification", i_primaryKey);
		#endif
    }
	public static void DeleteBadge() {
	}
}
