/*
 * Exposes a static flag that OnApplicationQuit sets and Awake clears, so other code can tell
 * whether the application is shutting down.
 */
using UnityEngine;

/// <summary>
/// アプリケーション終了検知クラス
/// アプリケーション終了時（主にエディター実行を止めたタイミング）にフラグを立てる
/// </summary>
public class ApplicationDetector : MonoBehaviour
{
    /// <summary>
    /// アプリケーション終了フラグ
    /// </summary>
    public static bool IsApplicationQuitting { get { return isApplicationQuitting; } }
    private static bool isApplicationQuitting = false;

    /// <summary>
    /// ゲームオブジェクトGeneratorのAwake()より、先に実行されることを期待する。
    /// Editor上実行時、時制をアクセスした時点ではゲームオブジェクトGeneratorに生存してない可能性があるので。
    /// </summary>
    void Awake()
    {
        isApplicationQuitting = false;
    }

    void OnApplicationQuit()
    {
        isApplicationQuitting = true;
    }
}
