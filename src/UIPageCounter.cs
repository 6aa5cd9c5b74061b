using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ページカウンター
/// </summary>
public class UIPageCounter : MonoBehaviour {
	/// <summary>
	/// 印オブジェクト
	/// </summary>
	[SerializeField]
	private GameObject markObjectOrigin;

	/// <summary>
	/// マーク
	/// </summary>
	public class Mark
	{
		/// <summary>
		/// 印オブジェクト
		/// </summary>
		public GameObject MarkObject { get { return this.markObject; } }
		private GameObject markObject;

		/// <summary>
		/// 印スプライト
		/// </summary>
		private UISprite markSprite;

		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="i_origin"></param>
		/// <param name="i_parent"></param>
		public Mark(GameObject i_origin, Transform i_parent)
		{
			this.markObject = GameObject.Instantiate(i_origin);

			this.markObject.transform.SetParentNormalize(i_parent);

			//カウント用サークルのスプライトを参照。
			GameObject backImageObj = this.markObject.FindChildObject("Background");
			// Without a "Background" child, markSprite stays null and SwitchCountSprite does
			// nothing.
			if (backImageObj != null)
			{
				this.markSprite = backImageObj.GetComponent<UISprite>();
			}

			//表示しておく
			this.markObject.SetActivateSafety(true);
		}

		public void Destroy()
		{
			GameObject.Destroy(this.markObject);
		}

		/// <summary>
		/// カウント表示の切り替え
		/// </summary>
		/// <param name="i_selected"></param>
		public void SwitchCountSprite(bool i_selected)
		{
			if( markSprite == null )  return;

			markSprite.spriteName = !i_selected ? "page_count_circle_off" : "page_count_circle_on";
		}
	}

	/// <summary>
	/// アライメント
	/// </summary>
	private ObjectAligner objectAligner;
	
	/// <summary>
	/// マーク一覧
	/// </summary>
	private List<Mark> markList;

	/// <summary>
	/// リセット
	/// </summary>
	public void Reset()
	{
		// objectAligner is only created in Awake, so this must run after Awake.
		this.objectAligner.Reset();
		if (this.markList != null)
		{
			this.markList.ForEach(x=> x.Destroy());
		}
		this.markList = new List<Mark>();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake ()
	{
		this.objectAligner = this.gameObject.AddComponent<ObjectAligner>();
	}

	/// <summary>
	/// ページカウンター生成
	/// </summary>
	/// <param name="i_pageCount"></param>
	public void CreatePageCounter(int i_pageCount)
	{
		this.Reset();

		// The old marks are already destroyed, so without a template the counter stays empty.
		if (this.markObjectOrigin == null)		return;

		for (int i = 0; i < i_pageCount; ++i)
		{
			this.markList.Add(new Mark(this.markObjectOrigin, this.transform));
		}

		//ページカウントオブジェクトを中央揃えにする
		var markObjBoundsX = NGUIMath.CalculateRelativeWidgetBounds(this.markObjectOrigin.transform).size.x;
		float margin = 5f;
		// The mark pitch is the template width plus 5, so a 20-wide mark gives 25.
		var alignWidth = markObjBoundsX + margin;

		this.objectAligner.Apply(this.markList.Select(x=> x.MarkObject).ToList(), ObjectAligner.Align.Center, alignWidth);

		//初期マークの切り替え
		this.ChangePageNum( 0 );
	}

	/// <summary>
	/// ページカウンター変更
	/// </summary>
	/// <param name="i_pageNum"></param>
	public void ChangePageNum( int i_pageNum )
	{
		for ( int i = 0; i < this.markList.Count; ++i )
		{
			// An out-of-range page number leaves every mark off.
			this.markList[i].SwitchCountSprite( i == i_pageNum );
		}
	}
}
