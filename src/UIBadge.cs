using UnityEngine;

/// <summary>
/// A count badge (e.g. unread messages): shows the count while it is above 0 and hides otherwise;
/// a count over the limit shows the limit in the limit format (e.g. "99+").
/// </summary>
public class UIBadge : MonoBehaviour
{
	/// <summary>バッジ本体(件数が0なら非表示)</summary>
	[SerializeField]
	private GameObject badgeObject = null;

	/// <summary>件数ラベル</summary>
	[SerializeField]
	private UILabel countLabel = null;

	private int limit = int.MaxValue;
	private string limitFormat = "{0}";

	/// <summary>件数</summary>
	public int Count { get; private set; }

	protected virtual void Awake()
	{
		this.OnActivateBadge(this.Count > 0);
	}

	/// <summary>
	/// 表示する件数の上限と、上限を超えた時の書式を設定する
	/// </summary>
	public void SetLimit(int i_limit, string i_format)
	{
		this.limit = i_limit;
		this.limitFormat = i_format;
		this.Apply(this.Count);
	}

	/// <summary>
	/// 件数を反映する
	/// </summary>
	public void Apply(int i_count)
	{
		this.Count = i_count;
		if (this.countLabel != null)
		{
			this.countLabel.text = (i_count > this.limit) ? string.Format(this.limitFormat, this.limit) : i_count.ToString();
		}
		this.OnActivateBadge(i_count > 0);
	}

	/// <summary>
	/// バッジの表示が切り替わる時
	/// </summary>
	protected virtual void OnActivateBadge(bool i_activate)
	{
		if (this.badgeObject != null)
		{
			this.badgeObject.SetActive(i_activate);
		}
	}
}
