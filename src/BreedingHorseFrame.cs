/*
 * Shows one horse as a scroll item. Status data, given as JSON or as StatusData, goes to the
 * required HorseStatusVisualizer, and the horse model's body and mark textures are then loaded
 * from that status. While the textures load, the model is moved far off-screen, and the load
 * callback puts it back. The frame can also open a speech comment window near the top of the
 * parent view. The information button is routed to a sound-playing handler that subclasses extend.
 */
using UnityEngine;

[RequireComponent(typeof(HorseStatusVisualizer))]
public class BreedingHorseFrame : UIScrollItem
{
	public const string BREEDING_LAYOUT_PREFAB_ROOT = "prefabs/Layout/Breeding/";

	/// <summary>
	/// Distance from the parent view's top edge to the comment window's centre.
	/// </summary>
	private const float BG_HALFSIZE_COMMONCOMMENT = 80.0f;

	[SerializeField]
	protected GameObject informationButtonObject;
	[SerializeField]
	protected HorseViewer horseViewer;

	/// <summary>
	/// Position of the model before it is hidden for a texture load; it is restored when the load
	/// completes.
	/// </summary>
	private Vector3 horseModelDefaultPosition = Vector3.zero;
	/// <summary>
	/// True from a texture request until its callback runs. It keeps the saved position from being
	/// overwritten by the hidden position when requests overlap.
	/// </summary>
	private bool horseTextureLoadPending = false;
	public GameObject HorseModelObject {
		get { return (horseViewer != null) ? horseViewer.gameObject : null; }
	}

	public bool InformationButtonEnabled {
		set { UtilityNGUI.EnableUIButton(informationButtonObject, value); }
	}

	protected void Awake()
	{
		base.Awake();
		IgnoreScreenOut = false;
		UtilityNGUI.SetButtonMessageEvent(informationButtonObject, gameObject, "OnPushButtonInformation");
	}

	public virtual void ApplyStatus(ref JSONObject i_json)
	{
		var visualizer = gameObject.GetComponent<HorseStatusVisualizer>();
		visualizer.Apply(ref i_json);
		ApplyStatusPostProcess(visualizer);
	}

	public virtual void ApplyStatus(HorseStatusVisualizer.StatusData i_statusData)
	{
		var visualizer = gameObject.GetComponent<HorseStatusVisualizer>();
		visualizer.Apply(i_statusData);
		ApplyStatusPostProcess(visualizer);
	}

	private void ApplyStatusPostProcess(HorseStatusVisualizer i_visualizer)
	{
		if (horseViewer != null)
		{
			// For hair color "3" this gives "Horse_body_bandage_03_00"; a non-numeric hairColor
			// makes int.Parse throw.
			string bodyTextureName = "Horse_body_bandage_" + string.Format("{0:D2}", int.Parse(i_visualizer.Status.hairColor) ) + "_00";
			string headWhiteSpot = i_visualizer.Status.headWhitespot;
			string legWhiteSpotFL = i_visualizer.Status.legWhitespotFl;
			string legWhiteSpotFR = i_visualizer.Status.legWhitespotFr;
			string legWhiteSpotBL = i_visualizer.Status.legWhitespotBl;
			string legWhiteSpotBR = i_visualizer.Status.legWhitespotBr;
			// Parts are joined in the order head, front-right, front-left, back-right, back-left:
			// head "1", FR "0", FL "2", BR "0", BL "1" gives "horse_mark_10201".
			string markTextureName = "horse_mark_" + headWhiteSpot + legWhiteSpotFR + legWhiteSpotFL + legWhiteSpotBR + legWhiteSpotBL; 
			// On a second call before the first load finishes, the model is already at -5000, so
			// only the first call records the position.
			if (!horseTextureLoadPending)
				horseModelDefaultPosition = horseViewer.transform.localPosition;
			horseTextureLoadPending = true;
			
			// Hides the model while its textures load so it is not shown half-textured.
			horseViewer.transform.SetLocalPositionY(-5000);
			horseViewer.LoadToSetBodyAndMarkTexture(bodyTextureName, markTextureName, OnHorseTextureLoadCompleted);
		}
	}

	public HorseStatusVisualizer.StatusData GetStatus()
	{
		return gameObject.GetComponent<HorseStatusVisualizer>().Status;
	}

	public virtual void EnableAllButtons(bool i_enable)
	{
		InformationButtonEnabled = i_enable;
	}

	protected virtual void OnHorseTextureLoadCompleted()
	{
		horseTextureLoadPending = false;
		horseViewer.transform.localPosition = horseModelDefaultPosition;
	}

	protected virtual void OnPushButtonInformation()
	{
		SoundManager.playSe(SoundManager.SE.OK , 1f);
	}

	public void AddComment(string[] i_messages, string i_faceName, float i_topMargin = 0f)
	{
		AddComment(i_messages, i_faceName, false, i_topMargin);
	}

	public void AddComment(string[] i_messages, string i_faceName, bool i_clearBackground, float i_topMargin = 0f)
	{
		DeleteComment();
		// Any previous window is removed first, so only one comment shows at a time.
		commentWindowObject = Comment.start(parentView.gameObject, -1000.0f, i_messages, i_faceName, true);
		var parts = UtilityFunction.getChildrenWithoutGrandchild(commentWindowObject);
		foreach(var part in parts)
		{
			part.transform.SetLocalPositionX(0f);
			part.transform.SetLocalPositionY(0f);
		}
		// With Top 300 and a margin of 10, the window sits at 230.
		commentWindowObject.transform.SetLocalPositionY(parentView.Top - BG_HALFSIZE_COMMONCOMMENT + i_topMargin);
		if(i_clearBackground)
			commentWindowObject.GetComponent<Comment>().clearBackGround();
	}

	public void DeleteComment()
	{
		if(commentWindowObject == null)
			return;
		GameObject.Destroy(commentWindowObject);
	}
}
