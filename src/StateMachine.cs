using System;

/// <summary>
/// ステートマシン
/// 
/// ステートは引数なしのメソッドで、呼ばれたときに Begin / Update / End を設定する。
/// SetState で予約したステートへの切り替えは次の Execute で行う：
/// 今のステートの End、新しいステートのメソッド、Begin の順に呼び、その後毎回 Update を呼ぶ。
/// </summary>
public class StateMachine
{
	/// <summary>ステート開始時に一度だけ呼ばれる</summary>
	public Action Begin = null;
	/// <summary>Execute のたびに呼ばれる</summary>
	public Action Update = null;
	/// <summary>ステート終了時に一度だけ呼ばれる</summary>
	public Action End = null;

	private Action currentState = null;
	private Action prevState = null;
	private Action nextState = null;

	/// <summary>
	/// ステートを設定する. 切り替えは次の Execute で行う.
	/// </summary>
	/// <param name="i_state">次のステート</param>
	/// <param name="i_ignoreSameState">true なら、既にそのステート（予約中を含む）の時は何もしない。false なら同じステートにも入り直す</param>
	public void SetState(Action i_state, bool i_ignoreSameState = false)
	{
		if (i_state == null)
		{
			return;
		}

		Action state = (this.nextState != null) ? this.nextState : this.currentState;
		if (i_ignoreSameState && state == i_state)
		{
			return;
		}

		this.nextState = i_state;
	}

	/// <summary>
	/// ステートを実行する. 毎フレーム呼ぶこと.
	/// </summary>
	public void Execute()
	{
		if (this.nextState != null)
		{
			if (this.End != null)
			{
				this.End();
			}

			this.Begin = null;
			this.Update = null;
			this.End = null;

			this.prevState = this.currentState;
			this.currentState = this.nextState;
			this.nextState = null;

			this.currentState();

			if (this.Begin != null)
			{
				this.Begin();
			}
		}

		if (this.Update != null)
		{
			this.Update();
		}
	}

	/// <summary>
	/// 現在のステートと同じか. 別のステートへの切り替えを予約中なら、今のステートは終わったものとする.
	/// </summary>
	public bool IsSameState(Action i_state)
	{
		return this.currentState != null && this.currentState == i_state && (this.nextState == null || this.nextState == i_state);
	}

	/// <summary>
	/// 一つ前のステートと同じか
	/// </summary>
	public bool IsPrevState(Action i_state)
	{
		return this.prevState != null && this.prevState == i_state;
	}
}
