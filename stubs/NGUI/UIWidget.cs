// Stand-in for NGUI (not in the repository, not served by a registry): UIWidget, the base of every drawn element; keeps colour, depth, pivot and its panel, draws nothing.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mDepth = 0;
	protected Material mMat;
	UIPanel mPanel;
	Transform mTrans;

	public int visibleFlag = 1;

	public Color color
	{
		get { return this.mColor; }
		set { this.mColor = value; }
	}

	public float alpha
	{
		get { return this.mColor.a; }
		set { this.mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return this.mPivot; }
		set { this.mPivot = value; }
	}

	public int depth
	{
		get { return this.mDepth; }
		set { this.mDepth = value; }
	}

	public Transform cachedTransform
	{
		get
		{
			if (this.mTrans == null)
			{
				this.mTrans = this.transform;
			}
			return this.mTrans;
		}
	}

	public virtual Material material
	{
		get { return this.mMat; }
		set { this.mMat = value; }
	}

	public UIPanel panel
	{
		get
		{
			if (this.mPanel == null)
			{
				this.CreatePanel();
			}
			return this.mPanel;
		}
		set { this.mPanel = value; }
	}

	// Size of the widget in its own local units (the transform's scale makes it pixels).
	public virtual Vector2 relativeSize
	{
		get { return Vector2.one; }
	}

	// Offset of the widget's top-left corner from its origin, as a fraction of its size.
	public Vector2 pivotOffset
	{
		get
		{
			Vector2 v = Vector2.zero;
			int p = (int)this.mPivot;
			int col = p % 3;
			int row = p / 3;
			v.x = col == 0 ? 0f : (col == 1 ? -0.5f : -1f);
			v.y = row == 0 ? 0f : (row == 1 ? 0.5f : 1f);
			return v;
		}
	}

	public void MarkAsChanged()
	{
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = this.cachedTransform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		this.cachedTransform.localPosition = pos;
	}

	void CreatePanel()
	{
		UIPanel p = UIPanel.Find(this.cachedTransform);
		if (p != null)
		{
			p.AddWidget(this);
		}
	}

	void OnEnable()
	{
		this.CreatePanel();
	}

	void OnDisable()
	{
		if (this.mPanel != null)
		{
			this.mPanel.RemoveWidget(this);
		}
	}
}
