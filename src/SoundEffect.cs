using UnityEngine;

/// <summary>
/// サウンドエフェクトクラス.
/// </summary>
public class SoundEffect : MonoBehaviour
{
    // オーディオソース
    public AudioSource audioSource;
    
    /// <summary>
    /// 開始時コール
    /// </summary>
    void Awake ()
    {
		// オーディオソースを取得
		this.audioSource = gameObject.GetComponent<AudioSource>();
		// With no AudioSource the object is destroyed, but Update may still run once before
		// removal and would throw on the null source.
		if(audioSource == null) {
			DestroyObject(gameObject);
		}
		// シーンが変わっても破棄されないように
		DontDestroyOnLoad( gameObject );
    }
    
    /// <summary>
    /// 更新時コール
    /// </summary>
    void Update ()
    {
		// 鳴り終わったら破棄
		if( !this.audioSource.isPlaying ) {
			DestroyObject(gameObject);
		}
    }
}
