/*
 * Layer for the next level of a facility. It shows the next buff's text and a list of mission
 * frames in a clipped scroll view. Start moves the scroll view under missionFrameViewRoot and
 * clips it using missionFrameViewArea. CreateMissions instantiates one mission frame prefab per
 * MissionData and fills its number, description and progress, then stops dragging when the list
 * fits.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using System.Linq;
using TownContentsLayer;

public class TownContentsNextLVLayer : ScrollViewLayer
{
	/// <summary>
	/// Read-only mission entry. Value and Workload go to the frame's ApplyToProgress.
	/// </summary>
	public class MissionData
	{
		string description = string.Empty;
		int value;
		int workload;

		public MissionData(string i_description, int i_value, int i_workload) 
		{
			description = i_description;
			value		= i_value;
			workload	= i_workload;
		}

		public string Description { get { return description; } }
		public int Value { get { return value; } }
		public int Workload { get { return workload; } }
	}

	[SerializeField]
	UnityEngine.Transform	missionFrameViewRoot;

	const string MISSIONFRAME_PREFAB_PATH = "prefabs/Layout/Town/Contents/FrameTownContentsLvUpMission";

	[SerializeField]
	BuffInformation	buffInformation = new BuffInformation();
	[SerializeField]
	Vector4	missionFrameViewArea = Vector4.zero;	// left, up, right, down 距離.

	protected override void Awake()
	{
		base.Awake ();
	}


	protected override void Start ()
	{
		base.Start ();

		// 親を切り替える.
		uiScrollView.transform.SetParentNormalize(missionFrameViewRoot);
		// 見える範囲を通知する.
		uiScrollView.SetClippingAreaFromTop(new Vector3(missionFrameViewArea.z, missionFrameViewArea.w));
		uiScrollView.AdjustSizeOutlineToScrollView ();
		uiScrollView.FindOutlineObject().transform.SetLocalPositionZ(-10);
	}

	protected override float CalculateScrollViewTop()
	{
		return missionFrameViewArea.y;
	}

	/// <summary>
	/// Overridden with an empty body so this layer registers no anchors.
	/// </summary>
	protected override void EntryAnchor ()
	{
	}

	public void ApplyToBuffInformation(string i_name, string i_description)
	{
		buffInformation.Apply(i_name, i_description);
	}

	public void CreateMissions(List<MissionData> i_missionList)
	{
		// A null list creates nothing, and an empty list adds zero items.
		if (i_missionList == null) {
			return;
		}

		// Counter captured by the callback, which relies on AddPrefabItems calling it once per
		// item in list order. For three missions the frames get numbers 1, 2 and 3.
		var tmp_missionIndex = 0;
		AddPrefabItems(MISSIONFRAME_PREFAB_PATH, false, i_missionList.Count,
		               delegate(GameObject itemsObject) {
			var tmp_frame = itemsObject.GetComponent<FrameTownContentsLvUpMission>();
			var tmp_mission = i_missionList[tmp_missionIndex];
			tmp_frame.MissionIndex	= tmp_missionIndex + 1;	// リストは0から始まる.
			tmp_frame.Description	= tmp_mission.Description;

			tmp_frame.ApplyToProgress(tmp_mission.Value, tmp_mission.Workload);
			tmp_missionIndex++;

			Destroy(itemsObject.GetComponent<UIPanel>());	// UIScrollでPanel置くと画面がガビガビのため.
		});

		// スクロールしないように.規定サイズを超えたらスクロールできるだろうけど・・・
		uiScrollView.DraggablePanel.disableDragIfFits = true;
	}
}
