/*
 * Shows one numbered clear condition as a progress frame. Its clear mark is hidden from Awake
 * until the base progress reports completion through OnProgressFinished, which reveals it.
 */
using UnityEngine;

/// <summary>
/// パートナーレベルアップタウンコンテンツ達成条件フレームクラス.
/// </summary>
public class FrameTownContentsLvUpMission : FrameProgress {

	/// <summary>
	/// 条件番号ラベル.
	/// </summary>
	[SerializeField]
	private UILabel indexLabel;

	/// <summary>
	/// クリアスプライト.
	/// </summary>
	[SerializeField]
	private UISprite clearSprite;


	/// <summary>
	/// 番号を設定.
	/// </summary>
	public int MissionIndex {
		set {
			if( this.indexLabel == null )
				return;

			// A value of 2, for example, displays 条件2.
			this.indexLabel.text = "条件" + value;
		}
	}

	protected override void Awake() {
		base.Awake();

		// 最初は非表示.
		if( this.clearSprite != null )
			this.clearSprite.gameObject.SetActivateSafety( false );
	}

	protected override void OnProgressFinished() {
		base.OnProgressFinished();

		// クリア状態の表示.
		if( this.clearSprite != null )
			this.clearSprite.gameObject.SetActivateSafety( true );
	}
}
