/*
 * Runs the farm home screen: it asks the server for farm state, builds 3D horse models on a farm
 * set or a stable set, and drives a swipeable strip of horse icons plus a per-horse status panel.
 * sendNextWeek posts a request, and its reply handler recvInformation saves values to prefs,
 * updates the menus, rebuilds the horses through recvInformationHorse and queues follow-up events
 * on the event manager. Each frame, Update lets queued events and pending refreshes run while the
 * scene is idle, then handles strip swipes or keeps the status panel and camera on the chosen
 * horse, and finally advances the fade state machine that switches between farm and stable.
 * targetHorseindex, statusMode, place and modelChangeStep are shared by nearly every method. Slot
 * numbers in horseData are the same as icon numbers and scene object name suffixes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Expects child objects at the paths Panel(Farm)/Anchor(Up), Panel(Farm)/Anchor(Bottom) and
/// layerFarmMenu, looked up by path in Awake, plus a scene object named Camera(3D).
/// </summary>
public class LayerFarmStableStatus : LayerBase
{
	/// <summary>
	/// One entry of the server's onlineRaceInfo list; recvInformation fills it from string fields,
	/// and UpdateNextRace parses time with DateTime.Parse only when type is NoEntry.
	/// </summary>
	public class NextRaceInformation
	{
		public VSRaceEntryState type;

		public string name;

		public string time;
	}

	private struct HORSEDATA
	{
		public int id;

		public int type;

		public int color;

		public string name;

		public GameObject horseObject;
	}

	/// <summary>
	/// MIN and RACE share the value 0, so the table entry keyed by MIN also serves race entries,
	/// and hasHorseAction records a missing race entry as MIN.
	/// </summary>
	private enum MONTH_ACTION
	{
		NONE = -1,
		MIN = 0,
		RACE = 0,
		TRAINING = 1,
		STABLING = 2,
		BLEEDING = 3,
		MAX = 4
	}

	/// <summary>
	/// Values are cast straight to FarmDressUpDirector.PlaceType in sceneActivated and
	/// recvInformation, so their order decides which place the dress-up director receives.
	/// </summary>
	public enum PLACE
	{
		FARM = 0,
		STABLE = 1
	}

	/// <summary>
	/// Parsed from the numeric "type" field of each online race entry; NoEntry shows a start time
	/// with a race name, the other two show fixed status text and no time.
	/// </summary>
	public enum VSRaceEntryState
	{
		NoEntry = 0,
		Entry = 1,
		Racing = 2
	}

	/// <summary>
	/// Each icon object is named with this prefix followed by a two-digit slot number, for example
	/// FarmHorseIcon03; pushButtonIcon and commandPanelPickup depend on that exact format.
	/// </summary>
	public static string HORSE_ICON = "FarmHorseIcon";

	/// <summary>
	/// Labels wrapped in NGUI color tags that switch to red and back to black; hasThisMonthActions
	/// joins the ones it needs into the confirmation text for advancing the month.
	/// </summary>
	private Dictionary<MONTH_ACTION, string> monthActionTable = new Dictionary<MONTH_ACTION, string>
	{
		{
			MONTH_ACTION.MIN,
			"[FF0000]レース出走[000000]"
		},
		{
			MONTH_ACTION.TRAINING,
			"[FF0000]調教[000000]"
		},
		{
			MONTH_ACTION.STABLING,
			"[FF0000]入厩[000000]"
		},
		{
			MONTH_ACTION.BLEEDING,
			"[FF0000]種付け[000000]"
		}
	};

	/// <summary>
	/// Both levels run from 1 to 4, because code subtracts one and uses the result as the first
	/// index of tables that have four rows.
	/// </summary>
	public int stableLv;

	public int farmLv;

	public const int LEVEL_FARM_MAX = 4;

	public const int LEVEL_STABLE_MAX = 4;

	/// <summary>
	/// Group caps used by recvInformationHorse; extra horses of a group are logged and dropped, and
	/// 4 + 12 + 8 = 24 slots fit inside the 32 that horseData holds.
	/// </summary>
	public const int HORSE_BREEDING_MAX = 4;

	public const int HORSE_FARM_MAX = 12;

	public const int HORSE_STABLE_MAX = 8;

	private const float HORSE_PANEL_MOVE_SPEED = 48f;

	/// <summary>
	/// One row per farm level: camera local x, y, z, then the SuperCamera zoom in column 3, which
	/// is set as zoom, startZoom and endZoom together.
	/// </summary>
	private float[,] farmCamPos = new float[4, 4]
	{
		{
			3f,
			-3f,
			-4f,
			80f
		},
		{
			1f,
			-3f,
			-2f,
			90f
		},
		{
			1f,
			-2f,
			-1f,
			100f
		},
		{
			9.5f,
			-3f,
			11f,
			100f
		}
	};

	/// <summary>
	/// Camera Euler angles per farm level; cameraMoveFarm uses them as the aim when the selected
	/// horse is neither a broodmare nor a farm horse.
	/// </summary>
	private float[,] farmCamRot = new float[4, 3]
	{
		{
			9f,
			200f,
			0f
		},
		{
			10f,
			190f,
			0f
		},
		{
			16f,
			195f,
			0f
		},
		{
			23f,
			177f,
			0f
		}
	};

	/// <summary>
	/// Indexed [farm level, mother place, value]: values 0 to 2 are the model's local position, 3
	/// its yaw, and 4 and 5 the camera pitch and yaw that cameraMoveFarm eases toward. Level n has
	/// n filled places, which matches the mother capacity farmLv passed to setCount.
	/// </summary>
	private float[,,] farmMotherPos = new float[4, 4, 7]
	{
		{
			{
				3f,
				-4.5f,
				-16f,
				320f,
				15f,
				197f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			}
		},
		{
			{
				4.5f,
				-4.5f,
				-14f,
				300f,
				18f,
				185f,
				0f
			},
			{
				3.5f,
				-4.3f,
				-18.5f,
				330f,
				17f,
				187f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			}
		},
		{
			{
				6f,
				-4.5f,
				-11.5f,
				300f,
				24f,
				180f,
				0f
			},
			{
				5f,
				-4.5f,
				-15f,
				330f,
				23f,
				183f,
				0f
			},
			{
				3.5f,
				-4.45f,
				-18f,
				300f,
				22f,
				185f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			}
		},
		{
			{
				15.7f,
				-4.9f,
				-7.3f,
				302f,
				21f,
				187f,
				0f
			},
			{
				12.3f,
				-4.8f,
				-7.3f,
				14.8f,
				21f,
				189f,
				0f
			},
			{
				12.2f,
				-4.5f,
				-13.9f,
				50.8f,
				19f,
				192f,
				0f
			},
			{
				6.1f,
				-4.7f,
				-10.8f,
				349.9f,
				18f,
				196f,
				0f
			}
		}
	};

	/// <summary>
	/// Same layout as farmMotherPos for farm horses; the levels fill 3, 6, 9 and 12 leading rows,
	/// which matches the child capacity farmLv * 3 passed to setCount. childPlaceIndex picks the
	/// row in arrival order.
	/// </summary>
	private float[,,] farmChildrenPos = new float[4, 12, 7]
	{
		{
			{
				-2.5f,
				-4.3f,
				-16f,
				70f,
				14f,
				200f,
				0f
			},
			{
				-3.5f,
				-4.5f,
				-13f,
				50f,
				15f,
				203f,
				0f
			},
			{
				-8f,
				-4.1f,
				-15f,
				10f,
				14f,
				205f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			}
		},
		{
			{
				-2.5f,
				-4.3f,
				-16f,
				70f,
				17f,
				193f,
				0f
			},
			{
				-2.5f,
				-4.5f,
				-10f,
				50f,
				18f,
				196f,
				0f
			},
			{
				-11f,
				-3.4f,
				-22f,
				10f,
				16f,
				200f,
				0f
			},
			{
				-8f,
				-4.3f,
				-14f,
				40f,
				18f,
				203f,
				0f
			},
			{
				-15f,
				-3.6f,
				-19f,
				80f,
				16f,
				205f,
				0f
			},
			{
				-10f,
				-4.5f,
				-11f,
				0f,
				17f,
				208f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			}
		},
		{
			{
				-2.5f,
				-4.3f,
				-16f,
				70f,
				23f,
				190f,
				0f
			},
			{
				-2.5f,
				-4.5f,
				-10f,
				50f,
				24f,
				193f,
				0f
			},
			{
				-11f,
				-3.5f,
				-22f,
				10f,
				22f,
				196f,
				0f
			},
			{
				-8f,
				-4.3f,
				-14f,
				40f,
				23f,
				199f,
				0f
			},
			{
				-15f,
				-3.6f,
				-19f,
				80f,
				22f,
				206f,
				0f
			},
			{
				-10f,
				-4.5f,
				-11f,
				0f,
				23f,
				210f,
				0f
			},
			{
				-13f,
				-4.2f,
				-10.5f,
				40f,
				23f,
				214f,
				0f
			},
			{
				-18.5f,
				-3.8f,
				-11f,
				100f,
				22f,
				217f,
				0f
			},
			{
				-9f,
				-4.5f,
				-5f,
				50f,
				24f,
				220f,
				0f
			},
			{
				0f,
				0.1f,
				0f,
				0f,
				0f,
				200f,
				0f
			},
			{
				0f,
				0.6f,
				0f,
				0f,
				0f,
				184f,
				0f
			},
			{
				0f,
				0.8f,
				0f,
				0f,
				0f,
				218f,
				0f
			}
		},
		{
			{
				6.5f,
				-4.8f,
				-0.4f,
				53.1f,
				22f,
				197f,
				0f
			},
			{
				1.5f,
				-4.6f,
				-9.1f,
				11.3f,
				18f,
				200f,
				0f
			},
			{
				2.9f,
				-4.7f,
				-2.6f,
				87.6f,
				19f,
				203f,
				0f
			},
			{
				-6.3f,
				-4.3f,
				-13.2f,
				7.3f,
				18f,
				205f,
				0f
			},
			{
				-2.3f,
				-4.5f,
				-5.3f,
				48.1f,
				15f,
				207f,
				0f
			},
			{
				2.6f,
				-4.7f,
				0.8f,
				9.1f,
				21f,
				209f,
				0f
			},
			{
				-2.3f,
				-4.4f,
				-0.9f,
				46f,
				19f,
				210f,
				0f
			},
			{
				-7.8f,
				-4.4f,
				-1.4f,
				121f,
				17f,
				212f,
				0f
			},
			{
				-0.7f,
				-4.4f,
				2.4f,
				65.5f,
				20f,
				213f,
				0f
			},
			{
				-14.6f,
				-4f,
				-0.1f,
				95.6f,
				17f,
				214f,
				0f
			},
			{
				-2.2f,
				-4.5f,
				4.8f,
				104.2f,
				23f,
				217f,
				0f
			},
			{
				-9.8f,
				-4.3f,
				5f,
				70.6f,
				19f,
				219f,
				0f
			}
		}
	};

	/// <summary>
	/// Indexed [farm level, mother place, value]: camera local position x, y, z, then Euler angles
	/// x, y, z, applied every frame by horseStatusUpdate while a broodmare's status is open.
	/// </summary>
	private float[,,] farmMotherStatusCamPos = new float[4, 4, 6]
	{
		{
			{
				2.62f,
				-3.3f,
				-12.3f,
				354.7f,
				180.5f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			}
		},
		{
			{
				3.17f,
				-2.6f,
				-10.1f,
				12f,
				167f,
				0f
			},
			{
				3.6f,
				-2.6f,
				-14.7f,
				11f,
				187f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			}
		},
		{
			{
				4.2f,
				-2.8f,
				-7.2f,
				8f,
				161f,
				0f
			},
			{
				4.1f,
				-2.6f,
				-10.8f,
				12f,
				170f,
				0f
			},
			{
				2.3f,
				-2.9f,
				-13.6f,
				6f,
				170f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			}
		},
		{
			{
				13.8f,
				-3f,
				-3.6f,
				13.5f,
				157.7f,
				0f
			},
			{
				14f,
				-3f,
				-3.4f,
				12.4f,
				206.1f,
				0f
			},
			{
				14.6f,
				-3f,
				-10.6f,
				5.8f,
				213.3f,
				0f
			},
			{
				7f,
				-3.1f,
				-6.6f,
				6.8f,
				193f,
				0f
			}
		}
	};

	/// <summary>
	/// Status-view camera poses for farm horses, laid out like farmMotherStatusCamPos;
	/// horseStatusUpdate adds 5 degrees of pitch when the horse uses the horseBabyHi model.
	/// </summary>
	private float[,,] farmChildrenStatusCamPos = new float[4, 12, 6]
	{
		{
			{
				-0.08f,
				-2.8f,
				-12.7f,
				3.2f,
				212f,
				0f
			},
			{
				-1.71f,
				-3.25f,
				-9.17f,
				-4.5f,
				200f,
				0f
			},
			{
				-5.83f,
				-2.82f,
				-11.9f,
				-4f,
				220f,
				-2f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			}
		},
		{
			{
				-0.21f,
				-2.6f,
				-12.9f,
				5f,
				212f,
				0f
			},
			{
				-0.91f,
				-2.7f,
				-6.5f,
				10f,
				200f,
				0f
			},
			{
				-9.3f,
				-1.86f,
				-18.8f,
				5f,
				210f,
				0f
			},
			{
				-6.5f,
				-2.6f,
				-10.4f,
				7f,
				200f,
				0f
			},
			{
				-13.2f,
				-1.8f,
				-15.5f,
				7f,
				200f,
				0f
			},
			{
				-8.8f,
				-2.8f,
				-7.2f,
				7f,
				200f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			}
		},
		{
			{
				-0f,
				-2.9f,
				-12.5f,
				5f,
				212f,
				0f
			},
			{
				-0.75f,
				-2.67f,
				-6.3f,
				10f,
				200f,
				0f
			},
			{
				-9.2f,
				-1.9f,
				-18.5f,
				5f,
				210f,
				0f
			},
			{
				-6.5f,
				-2.7f,
				-10.2f,
				7f,
				200f,
				0f
			},
			{
				-13.2f,
				-1.9f,
				-15.3f,
				7f,
				200f,
				0f
			},
			{
				-8.7f,
				-2.9f,
				-7.1f,
				7f,
				200f,
				0f
			},
			{
				-11.7f,
				-2.3f,
				-7f,
				11f,
				195f,
				0f
			},
			{
				-15f,
				-2f,
				-9.3f,
				7f,
				237f,
				0f
			},
			{
				-7f,
				-2.7f,
				-1.5f,
				7f,
				209f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f,
				0f,
				0f,
				0f
			}
		},
		{
			{
				7.8f,
				-3f,
				3.6f,
				11.9f,
				192.3f,
				0f
			},
			{
				0.8f,
				-2.4f,
				-5f,
				17.6f,
				168.7f,
				0f
			},
			{
				6f,
				-2.5f,
				-0.4f,
				15.6f,
				225.3f,
				0f
			},
			{
				-4.1f,
				-2.9f,
				-9.4f,
				2.8f,
				211.1f,
				0f
			},
			{
				0.1f,
				-3.2f,
				-2.1f,
				359f,
				215.9f,
				0f
			},
			{
				5.3f,
				-2.7f,
				4f,
				12.8f,
				226.4f,
				0f
			},
			{
				-1.3f,
				-2.1f,
				2.6f,
				18.8f,
				188.4f,
				0f
			},
			{
				-3.8f,
				-2f,
				-0.7f,
				20.1f,
				251.9f,
				0f
			},
			{
				1.4f,
				-1.9f,
				6.2f,
				20.5f,
				201.3f,
				0f
			},
			{
				-10.7f,
				-2.2f,
				1.4f,
				9.8f,
				241.6f,
				0f
			},
			{
				1.7f,
				-2.9f,
				5.9f,
				7.7f,
				249f,
				0f
			},
			{
				-6.4f,
				-2.4f,
				7.1f,
				11.5f,
				234.3f,
				0f
			}
		}
	};

	/// <summary>
	/// Z of each of the 8 stalls, indexed by a race horse's placeIndex; the values match the z
	/// column of stableRacePos, so the status camera lines up with the stall.
	/// </summary>
	private float[] stableHorsePosZ = new float[8]
	{
		1.8f,
		-2.1f,
		-6f,
		-9.9f,
		-9.9f,
		-6f,
		-2.1f,
		1.8f
	};

	/// <summary>
	/// Horse yaw per stall; horseStatusUpdate turns the camera to (yaw + 180) % 360, so 270 gives
	/// 90 and 90 gives 270, which faces the camera toward the horse.
	/// </summary>
	private float[] stableHorseRotY = new float[8]
	{
		270f,
		270f,
		270f,
		270f,
		90f,
		90f,
		90f,
		90f
	};

	/// <summary>
	/// Stable camera position per stable level, with the zoom in column 3, used when the stable set
	/// becomes active or the camera is reset there.
	/// </summary>
	private float[,] stableCamPos = new float[4, 4]
	{
		{
			0f,
			1f,
			-3.2f,
			70f
		},
		{
			0f,
			1.5f,
			0f,
			70f
		},
		{
			0f,
			2.5f,
			5f,
			60f
		},
		{
			0f,
			2.8f,
			8f,
			65f
		}
	};

	private float[,] stableCamRot = new float[4, 3]
	{
		{
			8f,
			180f,
			0f
		},
		{
			14f,
			180f,
			0f
		},
		{
			18f,
			180f,
			0f
		},
		{
			22f,
			180f,
			0f
		}
	};

	/// <summary>
	/// Indexed [stall, x y z yaw]: stalls 0 to 3 sit at x = 2.9 facing 270 and stalls 4 to 7 at x =
	/// -2.9 facing 90, with z mirrored so that stall 3 faces stall 4 and stall 0 faces stall 7.
	/// </summary>
	private float[,] stableRacePos = new float[8, 4]
	{
		{
			2.9f,
			0f,
			1.8f,
			270f
		},
		{
			2.9f,
			0f,
			-2.1f,
			270f
		},
		{
			2.9f,
			0f,
			-6f,
			270f
		},
		{
			2.9f,
			0f,
			-9.9f,
			270f
		},
		{
			-2.9f,
			0f,
			-9.9f,
			90f
		},
		{
			-2.9f,
			0f,
			-6f,
			90f
		},
		{
			-2.9f,
			0f,
			-2.1f,
			90f
		},
		{
			-2.9f,
			0f,
			1.8f,
			90f
		}
	};

	/// <summary>
	/// Indexed [stable level, stall, pitch yaw roll]: camera aim per occupied stall. Only the
	/// stalls a level opens are filled: level 1 uses 3 and 4, level 2 uses 2 to 5, level 3 uses 1
	/// to 6, and level 4 uses all 8.
	/// </summary>
	private float[,,] stableRaceRot = new float[4, 8, 3]
	{
		{
			{
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f
			},
			{
				10f,
				178f,
				0f
			},
			{
				10f,
				182f,
				0f
			},
			{
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f
			}
		},
		{
			{
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f
			},
			{
				10f,
				174f,
				0f
			},
			{
				8f,
				177f,
				0f
			},
			{
				8f,
				183f,
				0f
			},
			{
				10f,
				186f,
				0f
			},
			{
				0f,
				0f,
				0f
			},
			{
				0f,
				0f,
				0f
			}
		},
		{
			{
				0f,
				0f,
				0f
			},
			{
				16f,
				176f,
				0f
			},
			{
				15f,
				177f,
				0f
			},
			{
				14f,
				178f,
				0f
			},
			{
				14f,
				182f,
				0f
			},
			{
				15f,
				183f,
				0f
			},
			{
				16f,
				184f,
				0f
			},
			{
				0f,
				0f,
				0f
			}
		},
		{
			{
				21f,
				175f,
				0f
			},
			{
				20f,
				176f,
				0f
			},
			{
				19f,
				177f,
				0f
			},
			{
				18f,
				178f,
				0f
			},
			{
				18f,
				182f,
				0f
			},
			{
				19f,
				183f,
				0f
			},
			{
				20f,
				184f,
				0f
			},
			{
				21f,
				185f,
				0f
			}
		}
	};

	[SerializeField]
	private FarmDressUpDirector dressUpDirector;

	/// <summary>
	/// Effect type from the last server reply, kept so sceneActivated can restart the same dress-up
	/// effect.
	/// </summary>
	private FarmDressUpDirector.EffectType dressUpEffectType;

	/// <summary>
	/// First stall per stable level, indexed by stableLv - 1; race horses take consecutive stalls
	/// from there. For example level 2 starts at stall 2, so four race horses use stalls 2, 3, 4
	/// and 5, which are the filled rows of stableRaceRot.
	/// </summary>
	private int[] stableLvIndex = new int[4]
	{
		3,
		2,
		1,
		0
	};

	/// <summary>
	/// stableCountNow counts race horses placed in the last rebuild; stableCountMax is replaced by
	/// every server reply and both are handed to new status panels.
	/// </summary>
	private int stableCountNow;

	private int stableCountMax = 2;

	/// <summary>
	/// Allocated with 32 slots in Start; after a rebuild, slots below panelCommandHorseCount hold
	/// horses in recvInformationHorse's order and the rest are null.
	/// </summary>
	public HorseBase[] horseData;

	private GameObject world;

	private GameObject camera3D;

	private GameObject panelAnchorUp;

	private GameObject panelAnchorBottom;

	private GameObject panelHorseIcon;

	private GameObject panelHorseStatus;

	private GameObject parentMenuUp;

	private GameObject farmModel;

	private GameObject stableModel;

	private LayerFarmMenu farmMenu;

	private GameObject fadePlane;

	private Tutorial tutorial;

	private GameObject tutorialObj;

	private FarmHorseIconPanel horseIconPanel;

	private GameObject friendRaceSprite;

	private GameObject friendRaceLabel;

	private GameObject horseSprite;

	/// <summary>
	/// True while one horse's status panel is shown instead of the icon strip; Update switches
	/// between swipe handling and horseStatusUpdate on it.
	/// </summary>
	private bool statusMode;

	/// <summary>
	/// Which set is shown; changeHomeModelManager changes it when a fade starts, and setHorseActive
	/// uses it to pick which horses to show.
	/// </summary>
	private PLACE place = PLACE.FARM;

	/// <summary>
	/// Fade state machine: 0 farm idle, 1 to 7 fading to the stable, 10 stable idle, 11 to 17
	/// fading back. Update only runs events while it is 0 or 10, and the tutorial gets a copy of
	/// every new value.
	/// </summary>
	public int modelChangeStep;

	/// <summary>
	/// Set and cleared by raceWinCommentStart and raceWinCommentEnd; while set it stops unforced
	/// switches at idle steps and stops changeStatusMode from resetting the camera.
	/// </summary>
	public bool modelChangeLock;

	/// <summary>
	/// Season last applied to the farm textures; -1 means none, so the next changeSeasonFarmModel
	/// always loads textures.
	/// </summary>
	private int farmSeasonId = -1;

	/// <summary>
	/// True from a touch that began inside the icon strip's band until that touch ends.
	/// </summary>
	private bool swipeFlag;

	private Vector2 swipeStartPos;

	private Vector2 swipeLastPos;

	private const float PANEL_COMMAND_DISTANCE = 160f;

	/// <summary>
	/// Strip x at the moment the swipe began; each held frame places the strip at this value plus
	/// the horizontal drag distance.
	/// </summary>
	private float PanelCcommnadPosX;

	/// <summary>
	/// Number of horses and icons after the last rebuild; it is the bound for every clamp of
	/// targetHorseindex and for the strip's scroll range.
	/// </summary>
	private int panelCommandHorseCount;

	/// <summary>
	/// Selected slot, -1 when none; while it is 0 or more, Update calls changeHomeModelManager with
	/// it every frame, and the status panel and camera follow it.
	/// </summary>
	private int targetHorseindex = -1;

	/// <summary>
	/// Frames left during which icon taps are ignored; Start and sceneActivated set it to 10 and
	/// Update counts it down to 0.
	/// </summary>
	private int panelCommandTouchIgnoreTime;

	public FarmEventManager eventManager;

	/// <summary>
	/// Comment data being shown, kept so the comment callbacks can read its key, id and face after
	/// the player closes it.
	/// </summary>
	public Hashtable eventHorseComment;

	private FarmSecretaryManager secretaryManager;

	private const int PANEL_COMMAND_OLD_POS_COUNT = 4;

	/// <summary>
	/// Touch x of the last four frames, oldest first; frames without a drag store 0, which
	/// horseCommandSwipe uses to decide whether a release throws the strip.
	/// </summary>
	private float[] panelCommandOldPosX = new float[PANEL_COMMAND_OLD_POS_COUNT];

	/// <summary>
	/// Strip throw speed in pixels per three frames; commandPanelAutoMove moves the strip by a
	/// tenth of it each frame and decays it.
	/// </summary>
	private float panelCommandThrowSpeed;

	/// <summary>
	/// Queue of upcoming online races; the head is shown in the menus and is dropped once its start
	/// time passes.
	/// </summary>
	private List<NextRaceInformation> nextRaceInformationList = new List<NextRaceInformation>();

	/// <summary>
	/// When the shown NoEntry head expires; null means the head stays until the next server reply
	/// replaces the list.
	/// </summary>
	private DateTime? nextRaceShowExpire;

	public FarmSecretaryManager SecretaryManager
	{
		get
		{
			return secretaryManager;
		}
	}

	public GameObject PanelAnchorUp
	{
		get
		{
			return panelAnchorUp;
		}
	}

	public GameObject PanelAnchorBottom
	{
		get
		{
			return panelAnchorBottom;
		}
	}

	public LayerFarmMenu FarmMenu
	{
		get
		{
			return farmMenu;
		}
	}

	/// <summary>
	/// Sets both levels to 1 so the level tables can be indexed before any saved or server value
	/// arrives, then caches scene objects by path and gives the event manager the layer and anchors
	/// it places its UI under.
	/// </summary>
	private void Awake()
	{
		stableLv = 1;
		farmLv = 1;
		camera3D = GameObject.Find("Camera(3D)");
		panelAnchorUp = base.transform.Find("Panel(Farm)/Anchor(Up)").gameObject;
		panelAnchorBottom = base.transform.Find("Panel(Farm)/Anchor(Bottom)").gameObject;
		panelHorseIcon = panelAnchorBottom.transform.Find("Panel(HorseIcon)").gameObject;
		parentMenuUp = base.transform.Find("layerFarmMenu/Anchor(Up)").gameObject;
		horseIconPanel = panelHorseIcon.GetComponent<FarmHorseIconPanel>();
		swipeStartPos = default(Vector2);
		swipeLastPos = default(Vector2);
		eventManager = new FarmEventManager();
		eventManager.layer = base.gameObject;
		eventManager.layerUp = panelAnchorUp;
		eventManager.layerBottom = panelAnchorBottom;
		secretaryManager = new FarmSecretaryManager();
		// The dress-up director gets the 3D camera here, before any HijackStart or SwitchPlace
		// call made later in Start or the server reply.
		dressUpDirector.Initialize(new FarmDressUpDirector.InitializeParameter
		{
			Camera = camera3D.GetComponent<Camera>()
		});
		GameObject gameObject = base.transform.Find("layerFarmMenu").gameObject;
		farmMenu = gameObject.GetComponent<LayerFarmMenu>();
		// Gives the menu a back reference so menu code can call into this layer.
		farmMenu.DependencyLayer = this;
	}

	/// <summary>
	/// Shows last-known values saved by recvInformation so the header, calendar and camera look
	/// right before the server answers. If a parse throws, the exception is logged and the
	/// assignments after it are skipped, so the levels can stay at Awake's 1.
	/// </summary>
	private void Start()
	{
		try
		{
			// The defaults passed to GetString apply only when a key was never saved, for example
			// on a first launch.
			int date = int.Parse(PreviewLabs.PlayerPrefs.GetString("DATE", "8"));
			SingletonMonoBehaviour<DataManager>.Instance.calender.setDate(date);
			farmMenu.Header.Medal = PreviewLabs.PlayerPrefs.GetString("MEDAL", "0");
			farmMenu.Header.Money = PreviewLabs.PlayerPrefs.GetString("MONEY", "0");
			farmMenu.Header.ActionPoint.Setup(int.Parse(PreviewLabs.PlayerPrefs.GetString("CP_NOW", "0")), int.Parse(PreviewLabs.PlayerPrefs.GetString("CP_MAX", "48")), 0, 0);
			farmLv = int.Parse(PreviewLabs.PlayerPrefs.GetString("FARM_LV", "1"));
			stableLv = int.Parse(PreviewLabs.PlayerPrefs.GetString("STABLE_LV", "1"));
		}
		catch (Exception ex)
		{
			UtilityFunction.debugLog(ex.ToString());
		}
		farmMenu.Calendar.ApplyDate(SingletonMonoBehaviour<DataManager>.Instance.calender.year, SingletonMonoBehaviour<DataManager>.Instance.calender.month);
		// A count of 0 only refreshes farm state without advancing the calendar.
		sendNextWeek();
		defaultSetting();
		ResolutionSupport.entryAnchorUp(panelAnchorUp);
		ResolutionSupport.entryAnchorBottom(panelAnchorBottom);
		if (SoundManager.getNowBgm() != SoundManager.BGM.FARM && SoundManager.getNextBgm() != SoundManager.BGM.FARM)
		{
			SoundManager.playBgm(SoundManager.BGM.FARM);
		}
		// 32 slots, more than the 24 the group caps allow; slots past the horse count stay null.
		horseData = new HorseBase[32];
		// All models and horses go under World/farm, creating either object when missing, so
		// OnDestroy can remove the whole set by destroying world.
		GameObject gameObject = GameObject.Find("World");
		if (gameObject == null)
		{
			gameObject = new GameObject();
			gameObject.name = "World";
		}
		Transform farmTransform = gameObject.transform.Find("farm");
		if (farmTransform == null)
		{
			world = new GameObject();
			world.name = "farm";
			world.transform.parent = gameObject.transform;
		}
		else
		{
			world = farmTransform.gameObject;
		}
		// The farm prefab name doubles as the lightmap name passed to LightmapSupport.
		string farmModelName = loadFarmModel();
		LightmapSupport.ChangeLightmap(farmModelName);
		loadStableModel();
		// The layer starts on the farm with modelChangeStep 0, so the stable set starts hidden.
		stableModel.SetActive(false);
		// Level 1 reads row 0, level 4 row 3.
		int farmLevelIndex = farmLv - 1;
		camera3D.transform.localPosition = new Vector3(farmCamPos[farmLevelIndex, 0], farmCamPos[farmLevelIndex, 1], farmCamPos[farmLevelIndex, 2]);
		camera3D.transform.localEulerAngles = new Vector3(farmCamRot[farmLevelIndex, 0], farmCamRot[farmLevelIndex, 1], farmCamRot[farmLevelIndex, 2]);
		camera3D.transform.localScale = new Vector3(1f, 1f, 1f);
		SuperCamera superCamera = camera3D.GetComponent<SuperCamera>();
		superCamera.zoom = farmCamPos[farmLevelIndex, 3];
		superCamera.startZoom = farmCamPos[farmLevelIndex, 3];
		superCamera.endZoom = farmCamPos[farmLevelIndex, 3];
		superCamera.stillCamera();
		// Ten frames in which icon taps are ignored right after the layer starts.
		panelCommandTouchIgnoreTime = 10;
		ChatNewArrivalNotify newArrivalNotifier = SingletonMonoBehaviour<ChatSession>.Instance.Client.NewArrivalNotifier;
		// Keeps the footer chat badge current; the handler is removed again in OnDestroy.
		newArrivalNotifier.OnUpdatedChatMessageUnreadCountEvent += OnUpdatedChatMessageUnreadCountEvent;
	}

	private void Update()
	{
		// Nothing runs while login events, notice dialogs, the roulette or a video ad prompt are
		// pending.
		if (isUpdateDisable())
		{
			return;
		}
		// Queued events and pending refreshes run only when no scene is loading and no fade is in
		// progress; either one ends the frame so input is not handled on top of it.
		if (!SingletonMonoBehaviour<SceneManager>.Instance.isLoadSomething() && (modelChangeStep == 0 || modelChangeStep == 10))
		{
			if (eventManager.executeEvent())
			{
				return;
			}
			// Set by setSendNextWeekFlag and the comment callbacks; clearing it here makes each
			// request cause exactly one refresh.
			if (SingletonMonoBehaviour<DataManager>.Instance.appInfo.homeUpdateFlag)
			{
				SingletonMonoBehaviour<DataManager>.Instance.appInfo.homeUpdateFlag = false;
				sendNextWeek();
				return;
			}
		}
		if (!statusMode)
		{
			// Swipes are read only when no sub menu, tutorial or event touch guard, fade,
			// connection or global touch guard is active.
			if (!farmMenu.IsOpenSubMenu && !isTtouchGuard() && !Fade.isFade() && !LayerConnection.isConnecting() && SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount == 0)
			{
				horseCommandSwipe();
			}
			// Called with false every frame so the head entry can expire on time.
			UpdateNextRace(false);
		}
		else
		{
			horseStatusUpdate();
		}
		// One fade step per frame; from the decision at step 0 the stable is idle at step 10 after
		// eight frames, because steps 1 to 7 each take one frame.
		if (targetHorseindex >= 0)
		{
			changeHomeModelManager(targetHorseindex);
		}
		if (panelCommandTouchIgnoreTime > 0)
		{
			panelCommandTouchIgnoreTime--;
		}
	}

	/// <summary>
	/// With i_firstFlag true the head is shown at once; with false the method returns unless the
	/// head has an expiry that has passed, then drops it and shows the next. For example with [A
	/// NoEntry at 12:00, B Entry], at 12:00 A is removed and B is shown with no expiry, so B stays.
	/// </summary>
	private void UpdateNextRace(bool i_firstFlag)
	{
		// An empty list also clears the expiry, so a later list starts fresh.
		if (nextRaceInformationList.Count <= 0)
		{
			nextRaceShowExpire = null;
			return;
		}
		if (!i_firstFlag)
		{
			if (!nextRaceShowExpire.HasValue || nextRaceShowExpire.Value > DateTime.Now)
			{
				return;
			}
			nextRaceInformationList.RemoveAt(0);
			if (nextRaceInformationList.Count <= 0)
			{
				return;
			}
		}
		NextRaceInformation nextRaceInformation = nextRaceInformationList[0];
		// A NoEntry entry without a name shows nothing and leaves the previous expiry as it was.
		if (nextRaceInformation.type == VSRaceEntryState.NoEntry && string.IsNullOrEmpty(nextRaceInformation.name))
		{
			return;
		}
		string empty = string.Empty;
		string empty2 = string.Empty;
		switch (nextRaceInformation.type)
		{
		case VSRaceEntryState.NoEntry:
			// The start time becomes both the expiry and the short time text shown; a time string
			// DateTime.Parse cannot read throws here.
			nextRaceShowExpire = DateTime.Parse(nextRaceInformation.time);
			empty = nextRaceShowExpire.Value.ToShortTimeString();
			empty2 = nextRaceInformation.name;
			break;
		case VSRaceEntryState.Entry:
			nextRaceShowExpire = null;
			empty = string.Empty;
			empty2 = "参加登録中";
			break;
		case VSRaceEntryState.Racing:
			nextRaceShowExpire = null;
			empty = string.Empty;
			empty2 = "レース中";
			break;
		}
		// Both the main contents dock and the online menu receive the same three values.
		farmMenu.MainContents.UpdateNextRace(nextRaceInformation.type, empty, empty2);
		farmMenu.OnlineMenu.UpdateNextRace(nextRaceInformation.type, empty, empty2);
	}

	/// <summary>
	/// world is destroyed every time; the anchor cleanup and the chat unsubscribe run only when the
	/// application is not quitting.
	/// </summary>
	private void OnDestroy()
	{
		friendRaceLabel = null;
		friendRaceSprite = null;
		UnityEngine.Object.Destroy(world);
		world = null;
		if (!ApplicationDetector.IsApplicationQuitting)
		{
			ResolutionSupport.clearAnchorUp(panelAnchorUp);
			ResolutionSupport.clearAnchorBottom(panelAnchorBottom);
			ChatNewArrivalNotify newArrivalNotifier = SingletonMonoBehaviour<ChatSession>.Instance.Client.NewArrivalNotifier;
			newArrivalNotifier.OnUpdatedChatMessageUnreadCountEvent -= OnUpdatedChatMessageUnreadCountEvent;
		}
	}

	/// <summary>
	/// True while the event manager has login events, a notice dialog or a roulette, or while the
	/// menu can promote a video ad; Update skips the whole frame then.
	/// </summary>
	public bool isUpdateDisable()
	{
		if (eventManager.hasLoginEvents())
		{
			return true;
		}
		if (eventManager.hasNoticeDialogBox())
		{
			return true;
		}
		if (eventManager.hasRoulette())
		{
			return true;
		}
		if (farmMenu.VideoAdPromoter.CanPromote)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resets SuperCamera zoom to 60, then maps the stored QUALITY_LV 0, 1 or 2 to quality option
	/// 1, 4 or 5; any other stored value passes 0.
	/// </summary>
	private void defaultSetting()
	{
		SuperCamera superCamera = camera3D.GetComponent<SuperCamera>();
		superCamera.zoom = 60f;
		superCamera.startZoom = 60f;
		superCamera.endZoom = 60f;
		int LvOption = 0;
		switch (PreviewLabs.PlayerPrefs.GetInt("QUALITY_LV", 0))
		{
		case 0:
			LvOption = 1;
			break;
		case 1:
			LvOption = 4;
			break;
		case 2:
			LvOption = 5;
			break;
		}
		UtilityFunction.changeQuality(LvOption);
	}

	/// <summary>
	/// Runs when this scene becomes active again after sceneInterrupted removed its 3D content. It
	/// restarts the music for the current place, reloads both models and the dress-up effect, then
	/// hides one set and places the camera based on modelChangeStep.
	/// </summary>
	public void sceneActivated()
	{
		SoundManager.stopEnvAll(1f);
		SoundManager.stopBgm(0.5f);
		if (place == PLACE.FARM)
		{
			SoundManager.nextBgm(SoundManager.BGM.FARM);
		}
		else
		{
			SoundManager.nextBgm(SoundManager.BGM.STABLE);
		}
		eventManager.clearEventFlag();
		// Requests fresh farm state, which also rebuilds the horses destroyed by sceneInterrupted.
		sendNextWeek();
		defaultSetting();
		camera3D.GetComponent<Camera>().enabled = true;
		loadFarmModel();
		loadStableModel();
		dressUpDirector.HijackStart((int)dressUpEffectType);
		SwitchDressUpPlace((FarmDressUpDirector.PlaceType)place);
		SuperCamera superCamera;
		// Any step other than 0, including a fade that was interrupted, is treated as the stable.
		switch (modelChangeStep)
		{
		case 0:
		{
			stableModel.SetActive(false);
			string farmModelName = getFarmModelName(farmLv);
			LightmapSupport.ChangeLightmap(farmModelName);
			SwitchDressUpPlace(FarmDressUpDirector.PlaceType.Farm);
			int farmLevelIndex = farmLv - 1;
			camera3D.transform.localPosition = new Vector3(farmCamPos[farmLevelIndex, 0], farmCamPos[farmLevelIndex, 1], farmCamPos[farmLevelIndex, 2]);
			camera3D.transform.localEulerAngles = new Vector3(farmCamRot[farmLevelIndex, 0], farmCamRot[farmLevelIndex, 1], farmCamRot[farmLevelIndex, 2]);
			camera3D.transform.localScale = new Vector3(1f, 1f, 1f);
			superCamera = camera3D.GetComponent<SuperCamera>();
			superCamera.zoom = farmCamPos[farmLevelIndex, 3];
			superCamera.startZoom = farmCamPos[farmLevelIndex, 3];
			superCamera.endZoom = farmCamPos[farmLevelIndex, 3];
			superCamera.stillCamera();
			break;
		}
		case 10:
		default:
		{
			farmModel.SetActive(false);
			LightmapSupport.ChangeLightmap("Kyusha");
			SwitchDressUpPlace(FarmDressUpDirector.PlaceType.Stables);
			int stableLevelIndex = stableLv - 1;
			camera3D.transform.localPosition = new Vector3(stableCamPos[stableLevelIndex, 0], stableCamPos[stableLevelIndex, 1], stableCamPos[stableLevelIndex, 2]);
			camera3D.transform.localEulerAngles = new Vector3(stableCamRot[stableLevelIndex, 0], stableCamRot[stableLevelIndex, 1], stableCamRot[stableLevelIndex, 2]);
			camera3D.transform.localScale = new Vector3(1f, 1f, 1f);
			superCamera = camera3D.GetComponent<SuperCamera>();
			superCamera.zoom = stableCamPos[stableLevelIndex, 3];
			superCamera.startZoom = stableCamPos[stableLevelIndex, 3];
			superCamera.endZoom = stableCamPos[stableLevelIndex, 3];
			superCamera.stillCamera();
			break;
		}
		}
		// Reapplied with the current value so the icon strip, horse visibility and menu contents
		// match statusMode again.
		changeStatusMode(statusMode);
		// Ten frames in which icon taps are ignored after returning to the scene.
		panelCommandTouchIgnoreTime = 10;
		// Each of the three status panel types receives the message only if an instance exists
		// under the bottom anchor.
		Transform statusPanel = panelAnchorBottom.transform.Find("FarmStatusFarm");
		if (statusPanel != null)
		{
			statusPanel.gameObject.SendMessage("sceneActivated");
		}
		statusPanel = panelAnchorBottom.transform.Find("FarmStatusStable");
		if (statusPanel != null)
		{
			statusPanel.gameObject.SendMessage("sceneActivated");
		}
		statusPanel = panelAnchorBottom.transform.Find("FarmStatusBreeding");
		if (statusPanel != null)
		{
			statusPanel.gameObject.SendMessage("sceneActivated");
		}
	}

	/// <summary>
	/// Frees the 3D content before another scene takes over: both models, the dress-up effect,
	/// lightmaps and the status panel. It then deletes every adult or baby horse object named with
	/// a two-digit suffix, and every icon, for all 32 slots.
	/// </summary>
	public void sceneInterrupted()
	{
		Transform transform = world.transform.Find("farmModel");
		if ((bool)transform)
		{
			UnityEngine.Object.Destroy(farmModel);
		}
		transform = world.transform.Find("stableModel");
		if ((bool)transform)
		{
			UnityEngine.Object.Destroy(stableModel);
		}
		dressUpDirector.HijackFinish();
		LightmapSupport.ClearLightmap();
		if (panelHorseStatus != null)
		{
			UnityEngine.Object.Destroy(panelHorseStatus);
			panelHorseStatus = null;
		}
		for (int i = 0; i < 32; i++)
		{
			transform = world.transform.Find("horseAdultHi(Clone)" + i.ToString("D2"));
			if (transform != null)
			{
				UnityEngine.Object.Destroy(transform.gameObject);
			}
			else
			{
				transform = world.transform.Find("horseBabyHi(Clone)" + i.ToString("D2"));
				if (transform != null)
				{
					UnityEngine.Object.Destroy(transform.gameObject);
				}
			}
			horseIconPanel.delIcon(i);
		}
	}

	/// <summary>
	/// A tap counts only after the ignore timer reaches 0 and while the last swipe moved under 4
	/// pixels horizontally, so ending a drag on an icon does not open it. The slot number is the
	/// two digits after the prefix in the parent's name, for example FarmHorseIcon05 gives 5.
	/// </summary>
	public void pushButtonIcon(GameObject obj)
	{
		if (panelCommandTouchIgnoreTime == 0 && Mathf.Abs(swipeLastPos.x - swipeStartPos.x) < 4f)
		{
			SoundManager.playSe(SoundManager.SE.OK);
			string horseIndexText = obj.transform.parent.name.Substring(HORSE_ICON.Length, 2);
			targetHorseindex = int.Parse(horseIndexText);
			// The strip jumps to the tapped icon before the status view opens.
			commandPanelMoveIndex(targetHorseindex);
			changeStatusMode(true);
		}
	}

	/// <summary>
	/// In status mode, returns to the strip and refreshes farm state; otherwise asks whether to go
	/// back to the title, with goTitleCallBack receiving the answer by name.
	/// </summary>
	public void pushButtonBack()
	{
		if (statusMode)
		{
			changeStatusMode(false);
			sendNextWeek();
		}
		else
		{
			Dialog.start(base.gameObject, -200f, Dialog.STYLE.OK_NG, "タイトル画面に戻りますか？", "goTitleCallBack");
		}
	}

	/// <summary>
	/// Stores the mode, hides the icon strip while a status is shown, destroys the status panel
	/// when leaving (horseStatusUpdate recreates it on demand), and passes the mode to every horse.
	/// </summary>
	public void changeStatusMode(bool flag)
	{
		statusMode = flag;
		if (tutorial != null)
		{
			tutorial.statusMode = flag;
		}
		panelHorseIcon.SetActive(!flag);
		if (panelHorseStatus != null && !flag)
		{
			UnityEngine.Object.Destroy(panelHorseStatus);
			panelHorseStatus = null;
		}
		setHorseActive();
		for (int i = 0; i < horseData.Length; i++)
		{
			if (horseData[i] != null)
			{
				horseData[i].setStatusMode(flag);
			}
		}
		if (!flag && !modelChangeLock)
		{
			// When leaving status mode, the camera snaps (skip = true) to the selected horse: the
			// stable view for a race horse (state 1), the farm view for any other. With no horses
			// or no selection it returns to the level's default farm pose.
			if (panelCommandHorseCount > 0 && targetHorseindex >= 0)
			{
				if (horseData[targetHorseindex].Status.State != 1)
				{
					cameraMoveFarm(true);
				}
				else
				{
					cameraMoveStable(true);
				}
			}
			else
			{
				int farmLevelIndex = farmLv - 1;
				camera3D.transform.localPosition = new Vector3(farmCamPos[farmLevelIndex, 0], farmCamPos[farmLevelIndex, 1], farmCamPos[farmLevelIndex, 2]);
				camera3D.transform.localEulerAngles = new Vector3(farmCamRot[farmLevelIndex, 0], farmCamRot[farmLevelIndex, 1], farmCamRot[farmLevelIndex, 2]);
				SuperCamera superCamera = camera3D.GetComponent<SuperCamera>();
				superCamera.zoom = farmCamPos[farmLevelIndex, 3];
				superCamera.startZoom = farmCamPos[farmLevelIndex, 3];
				superCamera.endZoom = farmCamPos[farmLevelIndex, 3];
			}
		}
		if (flag)
		{
			farmMenu.SwitchContentsMainToHouseStatus();
		}
		else
		{
			farmMenu.SwitchContentsHouseStatusToMain();
		}
		// The FarmInfo96 panel is shown only during status mode, and only when no tutorial is
		// running.
		if (tutorial == null)
		{
			Transform farmInfoPanel = farmMenu.transform.Find("Anchor(Up)/FarmInfo96");
			if ((bool)farmInfoPanel)
			{
				GameObject gameObject = farmInfoPanel.gameObject;
				if ((bool)gameObject)
				{
					if (flag)
					{
						gameObject.SetActive(true);
					}
					else
					{
						gameObject.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Defers the refresh: Update sees the flag on a later idle frame and calls sendNextWeek once.
	/// </summary>
	public void setSendNextWeekFlag()
	{
		Debug.Log("--------------");
		SingletonMonoBehaviour<DataManager>.Instance.appInfo.homeUpdateFlag = true;
	}

	/// <summary>
	/// Reloads resources and clears the current event flag, then runs the next queued event or,
	/// when the queue is empty, asks for a refresh.
	/// </summary>
	public void executeNextEvent()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.RefreshResources();
		eventManager.clearEventFlag();
		if (eventManager.isQueue())
		{
			eventManager.executeEvent();
		}
		else
		{
			setSendNextWeekFlag();
		}
	}

	/// <summary>
	/// weekCount 0 only refreshes; a positive count advances the calendar. The reply goes to
	/// recvInformation; while login events are queued no request is sent and the next event runs
	/// instead.
	/// </summary>
	public void sendNextWeek(int weekCount = 0)
	{
		int tutorialStep = Tutorial.STEP_NONE;
		if (tutorial != null)
		{
			tutorialStep = tutorial.step;
		}
		ArrayList arrayList = new ArrayList();
		// Ids of horses stroked since the last request; strokeCallBackFunc sets strokeFlag.
		for (int i = 0; i < panelCommandHorseCount; i++)
		{
			if (horseData[i].Status.strokeFlag)
			{
				arrayList.Add(horseData[i].Status.Id);
			}
		}
		int currentPoint = farmMenu.Header.ActionPoint.CurrentPoint;
		// Advancing is capped by action points when both are positive: a count of 5 with 3 points
		// sends 3, while with 0 points the count is not changed.
		if (weekCount > 0 && currentPoint > 0 && weekCount > currentPoint)
		{
			weekCount = currentPoint;
		}
		if (weekCount > 0)
		{
			farmMenu.Calendar.StopEffectAdvaceDatePickup();
		}
		if (!eventManager.hasLoginEvents())
		{
			SingletonMonoBehaviour<AssetBundleListUpdater>.Instance.Request(delegate
			{
				HttpConnectionFarm httpConnectionFarm = new HttpConnectionFarm();
				// The target date is the current date plus four per count, for example date 100
				// with a count of 2 sends 108. The closure captures weekCount, tutorialStep and
				// the id list when the request is built.
				httpConnectionFarm.initSendData(weekCount, tutorialStep, arrayList, SingletonMonoBehaviour<DataManager>.Instance.calender.date + weekCount * 4);
				HttpConnection.CallBack cb = recvInformation;
				LayerConnection.ConnectionStart(httpConnectionFarm, cb);
			});
		}
		else
		{
			executeNextEvent();
		}
	}

	/// <summary>
	/// Handles every farm-state reply. In order it saves and shows the header values, updates the
	/// levels, rebuilds the horses, then updates the tutorial, badges, race list and dress-up.
	/// Priority events end the method early; otherwise it handles local notifications and the
	/// season, and pushes at most one ordinary event.
	/// </summary>
	private void recvInformation(HttpConnectionScriptBase script)
	{
		HttpConnectionFarm dat = (HttpConnectionFarm)script;
		if (dat == null)
		{
			return;
		}
		// Saved so Start can show these values on the next launch before the server replies.
		PreviewLabs.PlayerPrefs.SetString("DATE", dat.date);
		PreviewLabs.PlayerPrefs.SetString("NAME", dat.name);
		PreviewLabs.PlayerPrefs.SetString("MEDAL", dat.medal);
		PreviewLabs.PlayerPrefs.SetString("MONEY", dat.money);
		PreviewLabs.PlayerPrefs.SetString("CP_NOW", string.Empty + dat.action_point);
		PreviewLabs.PlayerPrefs.SetString("CP_MAX", string.Empty + dat.max_action_point);
		PreviewLabs.PlayerPrefs.SetString("FARM_LV", string.Empty + dat.farmLv);
		PreviewLabs.PlayerPrefs.SetString("STABLE_LV", string.Empty + dat.stableLv);
		PreviewLabs.PlayerPrefs.Flush();
		SingletonMonoBehaviour<DataManager>.Instance.calender.setDate(int.Parse(dat.date));
		farmMenu.Header.Medal = dat.medal;
		farmMenu.Header.Money = dat.money;
		farmMenu.Header.ActionPoint.Setup(dat.action_point, dat.max_action_point, dat.action_point_rest_recovery_second, dat.action_point_one_recovery_second);
		farmMenu.Calendar.ApplyDate(SingletonMonoBehaviour<DataManager>.Instance.calender.year, SingletonMonoBehaviour<DataManager>.Instance.calender.month);
		if (dat.monthAdvanceFreeFlag)
		{
			farmMenu.Calendar.changeButtonSprite(LayerFarmMenu.CalendarMenu.BUTTON_TYPE.FREE);
		}
		else
		{
			farmMenu.Calendar.changeButtonSprite(LayerFarmMenu.CalendarMenu.BUTTON_TYPE.NORMAL);
		}
		// The farm model is rebuilt only when the farm level changes; in the stable it is hidden
		// right away, otherwise its lightmap is applied.
		int previousFarmLv = farmLv;
		farmLv = int.Parse(dat.farmLv);
		stableLv = int.Parse(dat.stableLv);
		stableCountMax = dat.stableCountMax;
		if (previousFarmLv != farmLv)
		{
			string farmModelName = loadFarmModel();
			if (place == PLACE.STABLE)
			{
				farmModel.SetActive(false);
			}
			else
			{
				LightmapSupport.ChangeLightmap(farmModelName);
			}
		}
		// Horses are rebuilt before the tutorial setup below reads horseData[0].
		recvInformationHorse(dat);
		SingletonMonoBehaviour<DataManager>.Instance.gachaLayoutRenewalFlag = dat.gachaLayoutRenewalFlag;
		SingletonMonoBehaviour<DataManager>.Instance.gachaEffectRenewalFlag = dat.gachaEffectRenewalFlag;
		SingletonMonoBehaviour<DataManager>.Instance.breedLayoutRenewalFlag = dat.breedLayoutRenewalFlag;
		SingletonMonoBehaviour<DataManager>.Instance.offlineraceNewspaperLayoutRenewalFlag = dat.offlineraceNewspaperLayoutRenewalFlag;
		SingletonMonoBehaviour<DataManager>.Instance.jamPageOpenFlag = dat.jamPageOpenFlag;
		secretaryManager.IsNewMission = dat.isNewMission;
		secretaryManager.stepArray = dat.secretaryMissionArray;
		SingletonMonoBehaviour<DataManager>.Instance.training.secretaryComment = secretaryManager.getTrainingRewardText();
		SingletonMonoBehaviour<DataManager>.Instance.training.menuCount = secretaryManager.getTrainingMenuCount();
		// A tutorial is attached only once; an existing Tutorial(Clone) object is reused before a
		// new one is instantiated.
		if (Tutorial.isTutorial(dat.tutorialStep) && tutorial == null)
		{
			tutorialObj = GameObject.Find("Tutorial(Clone)");
			if (tutorialObj == null)
			{
				tutorialObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/Common/Tutorial"));
				tutorialObj.transform.parent = null;
			}
			tutorial = tutorialObj.GetComponent<Tutorial>();
			tutorial.Layer = this;
			tutorial.anchorUp = base.transform.Find("layerFarmMenu/Anchor(Up)").gameObject;
			tutorial.anchorBottom = panelAnchorBottom;
			tutorial.horseIconPanel = panelHorseIcon;
			tutorial.horseAge = horseData[0].Status.Age;
			tutorial.horseSex = horseData[0].Status.Sex;
			tutorial.isNewMission = dat.isNewMission;
			tutorial.resetFlag = Tutorial.checkTutorialReset(dat.tutorialStep);
			// A reset tutorial ends the method here, so none of the badges, events and
			// notifications below are applied and tutorial.step is left unset.
			if (tutorial.resetFlag)
			{
				return;
			}
			tutorial.step = dat.tutorialStep;
		}
		farmMenu.MainContents.VSNotificationCount = dat.onlineNotificationCount;
		farmMenu.MainContents.EventlistNotificationCount = dat.eventlistNotificationCount;
		farmMenu.MainContents.TownNotificationCount = dat.townNoticeIconCount;
		farmMenu.MainContents.CaptionTypeVS = dat.onlineCaptionType;
		farmMenu.MainContents.UnlockVS = dat.onlineOpenFlag;
		farmMenu.MainContents.ClubOpenType = (FarmContentsDock.CLUB_OPEN_TYPE)dat.clubOpenType;
		farmMenu.OnlineMenu.UnlockLegendCup = dat.legendCupOpenFlag;
		farmMenu.OnlineMenu.UnlockLegendCupStrongest = dat.legendCupStrongestOpenFlag;
		farmMenu.OnlineMenu.CaptionTypeLC = dat.legendCupCaptionType;
		farmMenu.OnlineMenu.UnlockLimitedRace = dat.limitedRaceOpenFlag;
		// Each reply replaces the list, and UpdateNextRace(true) shows the new head even when no
		// expiry is due.
		nextRaceInformationList = new List<NextRaceInformation>();
		List<Hashtable> list = dat.onlineRaceInfo.ToList<Hashtable>();
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				Hashtable hashtable = list[i];
				NextRaceInformation item = new NextRaceInformation
				{
					type = (VSRaceEntryState)int.Parse((string)hashtable["type"]),
					name = (string)hashtable["name"],
					time = (string)hashtable["time"]
				};
				nextRaceInformationList.Add(item);
			}
			UpdateNextRace(true);
		}
		dressUpEffectType = (FarmDressUpDirector.EffectType)dat.mainContentsDressUpEffectType;
		dressUpDirector.HijackStart((int)dressUpEffectType);
		SwitchDressUpPlace((FarmDressUpDirector.PlaceType)place);
		if (!Tutorial.isTutorial(dat.tutorialStep))
		{
			// The chat release flag is applied only outside the tutorial; the same value is stored
			// on DataManager and on the footer.
			farmMenu.Footer.IsReleaseChat = SingletonMonoBehaviour<DataManager>.Instance.chatOpenFlag = dat.chatOpenFlag;
		}
		bool fusionNoticeIconFlg = SingletonMonoBehaviour<DataManager>.Instance.fusionNoticeIconFlg;
		farmMenu.Footer.ApplyChatBadge(SingletonMonoBehaviour<ChatSession>.Instance.Client.NewArrivalNotifier.ChatMessageUnreadCount);
		farmMenu.Footer.ApplyShopCaption(dat.shopNoticeIconFlg);
		farmMenu.Footer.ApplyStallionCaption(fusionNoticeIconFlg);
		farmMenu.Footer.ApplyGachaCaption(dat.gachaNoticeIconFlg, dat.gachaNoticeFlg, dat.gacha100NoticeFlg);
		farmMenu.Footer.ApplySubMenuCaptionBadge(dat.menuNoticeIconCount);
		farmMenu.Footer.ApplyGachaCaptionBadge(dat.gachaNoticeIconCount);
		farmMenu.Footer.InformationBadgeCount = dat.infoNoticeIconCount;
		farmMenu.Footer.OwnerBadgeCount = dat.ownerNoticeIconCount;
		farmMenu.Footer.FriendBadgeCount = dat.friendNoticeIconCount;
		farmMenu.Footer.JamCaptionEnable = dat.jamNoticeIconFlg;
		farmMenu.EventBanner.CreateEventBanners(dat);
		farmMenu.LeftSide.ApplyPresent(dat);
		farmMenu.LeftSide.ApplyMission(dat, this, secretaryManager.getStep(FarmSecretaryManager.STEP.MAIN));
		farmMenu.LeftSide.ApplyRacingEstimate(dat);
		farmMenu.LeftSide.ApplyStageMission(dat);
		farmMenu.RightSide.ApplyVideoAd(dat);
		farmMenu.RightSide.CreateItems(dat);
		// When any priority event is queued, it runs at once and the rest of this reply (local
		// notifications, status refresh, season change and the ordinary event chain) is skipped.
		if (addHighestPriorityEvents(ref dat))
		{
			eventManager.executeEvent();
			return;
		}
		try
		{
			// Each entry is type 0 to cancel a local notification by key id or type 1 to schedule
			// its comment after its time; other types are ignored. A missing or unreadable field
			// throws, stops the remaining entries, and is only logged.
			IEnumerator enumerator = dat.localNotificationArray.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					Hashtable hashtable2 = (Hashtable)current;
					int type = int.Parse(hashtable2["type"].ToString());
					string message = hashtable2["comment"].ToString();
					int time = int.Parse(hashtable2["time"].ToString());
					int keyId = int.Parse(hashtable2["key_id"].ToString());
					switch (type)
					{
					case 0:
						LocalNotificationPlugin.Delete(keyId);
						break;
					case 1:
						LocalNotificationPlugin.Send(message, time, keyId);
						break;
					}
				}
			}
			finally
			{
				IDisposable disposable;
				if ((disposable = enumerator as IDisposable) != null)
				{
					disposable.Dispose();
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log("error farm LocalNotificationPlugin = " + e);
		}
		SingletonMonoBehaviour<DataManager>.Instance.farmInfo.tutorialAllLoad = dat.tutorialAllLoad;
		// An open status panel receives the selected horse's new data.
		if (statusMode && targetHorseindex >= 0 && (bool)panelHorseStatus)
		{
			FarmStatusBase farmStatus = panelHorseStatus.GetComponent<FarmStatusBase>();
			farmStatus.setStatus(horseData[targetHorseindex]);
		}
		// Season textures are refreshed only while the farm is idle; the switch back to the farm
		// refreshes them in changeHomeModelFarm.
		if (modelChangeStep == 0)
		{
			changeSeasonFarmModel();
		}
		// Only the first matching test pushes an event, so each reply queues at most one ordinary
		// event. Some branches also check tutorialStep >= 500 inside, and when that check fails
		// nothing is queued: event 25 with tutorialStep 300 pushes nothing even if event 13 is
		// also set.
		if (dat.isEvent(10))
		{
			eventManager.pushGoTitle();
		}
		else if (dat.isEvent(25))
		{
			if (dat.tutorialStep >= 500)
			{
				eventManager.pushShowNoticeDialog(base.gameObject);
			}
		}
		else if (dat.isEvent(35))
		{
			if (dat.tutorialStep >= 500)
			{
				eventManager.pushShowMinusculeDialog();
			}
		}
		else if (dat.isEvent(22))
		{
			eventManager.pushShowZaltevikIdTranslateEntryPopup();
		}
		else if (dat.isEvent(13))
		{
			eventManager.pushHorseMotherSale();
		}
		else if (dat.isEvent(4))
		{
			eventManager.pushHorseChildSale();
		}
		else if (dat.isEvent(14))
		{
			eventManager.pushHorseRaceRetire();
		}
		else if (dat.isEvent(7))
		{
			eventManager.pushErrorHomeExtension();
		}
		else if (dat.secretaryMissionRewardLv != -1)
		{
			int lv = dat.secretaryMissionRewardLv;
			int currentMissionStep = secretaryManager.getStep(FarmSecretaryManager.STEP.MAIN);
			eventManager.pushSecretaryReward(lv, currentMissionStep);
		}
		else if (dat.isEvent(19))
		{
			eventManager.pushGoOnlineRaceOpen();
		}
		else if (dat.isEvent(31))
		{
			eventManager.pushTownTutorial();
		}
		else if (dat.isEvent(33))
		{
			eventManager.pushFineHorseSoulTutorial();
		}
		else if (dat.isEvent(34))
		{
			eventManager.pushClubTutorial();
		}
		else if (dat.inStableMessageIndex != -1)
		{
			eventManager.pushInStableMessage(dat.inStableMessageIndex);
		}
		else if (dat.breedingMessageIndex != -1)
		{
			eventManager.pushBreedingMessage(dat.breedingMessageIndex);
		}
		else if (dat.horseComment != null)
		{
			eventManager.pushHorseComment(dat.horseComment);
		}
		else if (dat.isEvent(11))
		{
			eventManager.pushErrorAPUseItem();
		}
		else if (dat.isEvent(12))
		{
			eventManager.pushErrorAPBuyItem();
		}
		else if (dat.isEvent(18))
		{
			eventManager.pushGoHorseTrainingRefresh();
		}
		else if (dat.isEvent(16))
		{
			eventManager.pushGoHorseRecover();
		}
		else if (dat.isEvent(17))
		{
			eventManager.pushGoHorseRefresh();
		}
		else if (dat.isEvent(21))
		{
			// Event 21 queues the overseas race only when RaceUtility reports the current calendar
			// month as an overseas race month.
			if (RaceUtility.isOverseaRaceMonth(SingletonMonoBehaviour<DataManager>.Instance.calender.month))
			{
				eventManager.pushOverseaRace();
			}
		}
		else if (dat.isEvent(3))
		{
			eventManager.pushGoBorn();
		}
		else if (dat.goHorseStatusIndex != -1)
		{
			eventManager.pushGoHorseRefresh(dat.goHorseStatusIndex);
		}
		else if (dat.isEvent(5))
		{
			if (dat.tutorialStep >= 500)
			{
				eventManager.pushTrophy();
			}
		}
		else if (dat.isEvent(20))
		{
			eventManager.pushRaceVictory();
		}
		else if (dat.isEvent(23))
		{
			eventManager.pushHomeExtensionBefore();
		}
		else if (dat.isEvent(29))
		{
			eventManager.pushGoCharacterTalk();
		}
		else if (dat.isEvent(32) && dat.tutorialStep >= 500)
		{
			eventManager.pushShowAchieveHonorDialog(base.gameObject);
		}
		// The server can turn off the video ad view information; otherwise it is refreshed with
		// every reply.
		if (dat.disableVideoAdViewInformation)
		{
			farmMenu.VideoAdViewInformation.StateToNone();
		}
		else
		{
			farmMenu.VideoAdViewInformation.Refresh();
		}
	}

	/// <summary>
	/// Queues events that must run before everything else and returns true when one was queued.
	/// Login events are taken first, when the list is not empty and the appInfo check flag is
	/// unset. Then the single event ids 24, 9, 26, 27, 1 and 29 and a video ad prompt each return
	/// true after queueing.
	/// </summary>
	private bool addHighestPriorityEvents(ref HttpConnectionFarm i_connectionFarm)
	{
		ArrayList loginEventList = i_connectionFarm.loginEventArray;
		if (loginEventList != null && loginEventList.Count > 0 && !SingletonMonoBehaviour<DataManager>.Instance.appInfo.appleCheckFlag)
		{
			bool isFirstEvent = true;
			for (int i = 0; i < loginEventList.Count; i++)
			{
				// Ids in the login list are read through ToString, so both numbers and numeric
				// strings are accepted; unknown ids are skipped.
				int eventId = int.Parse(loginEventList[i].ToString());
				switch (eventId)
				{
				case 8:
					if (!SingletonMonoBehaviour<DataManager>.Instance.appInfo.appleCheckFlag)
					{
						eventManager.pushGoLoginBonus2();
					}
					break;
				case 6:
					if (!SingletonMonoBehaviour<DataManager>.Instance.appInfo.appleCheckFlag)
					{
						eventManager.pushGoLoginBonus(isFirstEvent);
					}
					break;
				case 30:
					eventManager.pushGoRoulette();
					break;
				case 25:
					eventManager.pushShowNoticeDialogOnLogin(base.gameObject);
					break;
				case 35:
					eventManager.pushShowMinusculeDialog(true);
					break;
				case 9:
					eventManager.pushGoWebView(isFirstEvent);
					break;
				case 26:
					eventManager.pushGoInformation(isFirstEvent);
					break;
				}
			}
			// Returns true only when at least one login event was actually queued; otherwise the
			// later checks still run.
			if (eventManager.hasLoginEvents())
			{
				return true;
			}
		}
		if (i_connectionFarm.isEvent(24))
		{
			eventManager.pushGoWebViewFullScreen();
			return true;
		}
		if (i_connectionFarm.isEvent(9))
		{
			eventManager.pushGoWebView(false);
			return true;
		}
		// Event 6 queues the login bonus without returning, so a reply with both 6 and 26 queues
		// both and returns true at 26.
		if (i_connectionFarm.isEvent(6) && !SingletonMonoBehaviour<DataManager>.Instance.appInfo.appleCheckFlag)
		{
			eventManager.pushGoLoginBonus(false);
		}
		if (i_connectionFarm.isEvent(26))
		{
			eventManager.pushGoInformation(false);
			return true;
		}
		if (i_connectionFarm.isEvent(27))
		{
			eventManager.pushCommonUtpDialog();
			return true;
		}
		if (i_connectionFarm.isEvent(1))
		{
			eventManager.pushGoRaceOffline(i_connectionFarm.selectedRaceId);
			return true;
		}
		if (i_connectionFarm.isEvent(29))
		{
			eventManager.pushGoCharacterTalk();
			return true;
		}
		if (farmMenu.VideoAdPromoter.CanPromote)
		{
			eventManager.pushShowVideoAdPromoteDialog();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Orders the server's horses as broodmares (state 2, up to 4), farm horses (state 0, up to
	/// 12), then race horses (state 1, up to 8); this order is the slot order used everywhere. It
	/// then reuses or rebuilds each slot's model, places new models, updates icons and counts, and
	/// clears slots past the end.
	/// </summary>
	private void recvInformationHorse(HttpConnectionFarm recv)
	{
		ArrayList arrayList = new ArrayList();
		int broodmareCount = 0;
		for (int i = 0; i < recv.horse.Count; i++)
		{
			Hashtable hashtable = recv.horse[i] as Hashtable;
			if (int.Parse(hashtable["state"] as string) != 2)
			{
				continue;
			}
			if (broodmareCount < HORSE_BREEDING_MAX)
			{
				arrayList.Add(hashtable);
				broodmareCount++;
				continue;
			}
			UtilityFunction.debugLog("[ERROR] LayerFarmStableStatus.cs recv breeding horse over");
		}
		int farmHorseCount = 0;
		for (int j = 0; j < recv.horse.Count; j++)
		{
			Hashtable hashtable2 = recv.horse[j] as Hashtable;
			if (int.Parse(hashtable2["state"] as string) != 0)
			{
				continue;
			}
			if (farmHorseCount < HORSE_FARM_MAX)
			{
				arrayList.Add(hashtable2);
				farmHorseCount++;
				continue;
			}
			UtilityFunction.debugLog("[ERROR] LayerFarmStableStatus.cs recv farm horse over");
		}
		int raceHorseCount = 0;
		for (int k = 0; k < recv.horse.Count; k++)
		{
			Hashtable hashtable3 = recv.horse[k] as Hashtable;
			if (int.Parse(hashtable3["state"] as string) != 1)
			{
				continue;
			}
			if (raceHorseCount < HORSE_STABLE_MAX)
			{
				arrayList.Add(hashtable3);
				raceHorseCount++;
				continue;
			}
			UtilityFunction.debugLog("[ERROR] LayerFarmStableStatus.cs recv race horse over");
		}
		panelCommandHorseCount = 0;
		// l is declared outside the loop because its final value, the horse count, is used after
		// the loop to clamp the selection and to start the cleanup loop.
		int l = 0;
		int motherPlaceIndex = 0;
		int childPlaceIndex = 0;
		// Race horses take stalls from the level's first stall; for example stable level 1 starts
		// at stall 3.
		int stallIndex = stableLvIndex[stableLv - 1];
		// Recounted below from every horse's state, so the counter reflects only this reply.
		SingletonMonoBehaviour<DataManager>.Instance.appInfo.restActionCount = 0;
		stableCountNow = 0;
		// Turns true at the first slot whose model is rebuilt; from then on every later slot that
		// still has a model is rebuilt too, even if its data matches.
		bool flag = false;
		for (; l < arrayList.Count; l++)
		{
			Hashtable hashtable4 = arrayList[l] as Hashtable;
			int state = int.Parse(hashtable4["state"] as string);
			bool flag2 = true;
			// Models are found by name: adult first, then baby, both with the slot's two-digit
			// suffix.
			string horseObjectName = "horseAdultHi(Clone)" + l.ToString("D2");
			Transform horseTransform = world.transform.Find(horseObjectName);
			if (horseTransform == null)
			{
				horseObjectName = "horseBabyHi(Clone)" + l.ToString("D2");
				horseTransform = world.transform.Find(horseObjectName);
			}
			if (horseTransform != null)
			{
				string modelName = UtilityProject.getHorseModelName(state, int.Parse(hashtable4["age"] as string), int.Parse(recv.date));
				// A model is reused only when id, state, model name (which depends on state, age
				// and date) and name all match what the slot held.
				if (horseData[l].Status.Id == int.Parse(hashtable4["horse_id"] as string) && horseData[l].Status.State == state && modelName.CompareTo(horseData[l].modelName) == 0 && horseData[l].Status.Name == (hashtable4["name"] as string) && !flag)
				{
					flag2 = false;
				}
				else
				{
					UnityEngine.Object.Destroy(horseTransform.gameObject);
					horseIconPanel.delIcon(l);
					flag = true;
				}
			}
			// A new model is built by state: state 0 and state 2 become HorseFarm and state 1
			// becomes HorseStable; any other state builds nothing but still gets an icon.
			if (flag2)
			{
				string horseModelName = UtilityProject.getHorseModelName(state, int.Parse(hashtable4["age"] as string), int.Parse(recv.date));
				HorseBase horseBase2 = null;
				switch ((HorseBase.STATE)state)
				{
				case HorseBase.STATE.BEFORE:
					horseBase2 = HorseBase.createHorse<HorseFarm>(hashtable4, world.transform, horseModelName);
					break;
				case HorseBase.STATE.RACEHORSE:
					horseBase2 = HorseBase.createHorse<HorseStable>(hashtable4, world.transform, horseModelName);
					break;
				case HorseBase.STATE.BROODMARE:
					horseBase2 = HorseBase.createHorse<HorseFarm>(hashtable4, world.transform, horseModelName);
					break;
				}
				if (horseBase2 != null)
				{
					horseData[l] = horseBase2;
					// The suffix is what later lookups search for, for example
					// horseAdultHi(Clone)07, so the created object's name must start with one of
					// the two model names searched.
					horseBase2.HorseObject.name += l.ToString("D2");
					// Layer 8, the same layer loadFarmModel and loadStableModel give the sets.
					horseBase2.changeLayer(8);
					horseBase2.HorseObject.transform.localScale = new Vector3(1f, 1f, 1f);
					if (state != 1)
					{
						int farmLevelIndex = farmLv - 1;
						if (state == 2)
						{
							// Mothers and farm horses take the next free row of their level's
							// table, and placeIndex keeps that row so the camera code can find it
							// again.
							horseBase2.HorseObject.transform.localPosition = new Vector3(farmMotherPos[farmLevelIndex, motherPlaceIndex, 0], farmMotherPos[farmLevelIndex, motherPlaceIndex, 1], farmMotherPos[farmLevelIndex, motherPlaceIndex, 2]);
							horseBase2.HorseObject.transform.eulerAngles = new Vector3(0f, farmMotherPos[farmLevelIndex, motherPlaceIndex, 3], 0f);
							horseBase2.Status.placeIndex = motherPlaceIndex;
							motherPlaceIndex++;
						}
						else
						{
							horseBase2.HorseObject.transform.localPosition = new Vector3(farmChildrenPos[farmLevelIndex, childPlaceIndex, 0], farmChildrenPos[farmLevelIndex, childPlaceIndex, 1], farmChildrenPos[farmLevelIndex, childPlaceIndex, 2]);
							horseBase2.HorseObject.transform.eulerAngles = new Vector3(0f, farmChildrenPos[farmLevelIndex, childPlaceIndex, 3], 0f);
							horseBase2.Status.placeIndex = childPlaceIndex;
							childPlaceIndex++;
						}
					}
					else
					{
						horseBase2.HorseObject.transform.localPosition = new Vector3(stableRacePos[stallIndex, 0], stableRacePos[stallIndex, 1], stableRacePos[stallIndex, 2]);
						// The stall's yaw gets a random offset from -5 to +5 degrees, so a stall
						// at 270 gives a yaw between 265 and 275.
						float y = stableRacePos[stallIndex, 3] - 5f + UnityEngine.Random.Range(0f, 10f);
						horseBase2.HorseObject.transform.eulerAngles = new Vector3(0f, y, 0f);
						horseBase2.Status.placeIndex = stallIndex;
						stallIndex++;
						stableCountNow++;
					}
				}
				horseIconPanel.addIcon(l);
			}
			else
			{
				// A reused horse keeps its old place while the counters still advance, so new
				// horses after it get the rows they would have had.
				int placeIndex = horseData[l].Status.placeIndex;
				HorseBase.STATUS status2 = HorseBase.getStatus(hashtable4);
				status2.placeIndex = placeIndex;
				horseData[l].Status = status2;
				if (state == 1)
				{
					// Only race horses are told the current status mode for their animation when
					// their model is reused.
					horseData[l].changeAnimeMode(statusMode);
				}
				if (state != 1)
				{
					if (state == 2)
					{
						motherPlaceIndex++;
					}
					else
					{
						childPlaceIndex++;
					}
				}
				else
				{
					stallIndex++;
					stableCountNow++;
				}
			}
			horseIconPanel.setStatus(l, horseData[l]);
			HorseBase.STATUS status = horseData[l].Status;
			// Pending actions counted: a rested race horse adds one for missing training and one
			// for a missing race entry, a broodmare adds one in breeding month, and a farm horse
			// old enough for the stable adds one.
			if (state == 1 && status.restCount == 0)
			{
				if (status.TrainingFlag == 0)
				{
					SingletonMonoBehaviour<DataManager>.Instance.appInfo.restActionCount++;
				}
				if (status.RaceJoinFlag == 0)
				{
					SingletonMonoBehaviour<DataManager>.Instance.appInfo.restActionCount++;
				}
			}
			if (state == 2 && horseData[l].checkBreedingMonth())
			{
				SingletonMonoBehaviour<DataManager>.Instance.appInfo.restActionCount++;
			}
			if (state == 0 && status.Age >= UtilityFunction.getDateToAge(status.stableDate))
			{
				SingletonMonoBehaviour<DataManager>.Instance.appInfo.restActionCount++;
			}
			panelCommandHorseCount++;
		}
		// If no horses remain while the stable is idle, the farm set is shown without a fade.
		if (panelCommandHorseCount == 0 && modelChangeStep == 10)
		{
			changeHomeModelFarm();
		}
		// Clamps the selection into 0 to count - 1, and selects slot 0 when nothing was selected
		// but a horse exists; for example a selection of 5 with 4 horses becomes 3.
		if (targetHorseindex > l - 1)
		{
			targetHorseindex = l - 1;
		}
		if (targetHorseindex >= panelCommandHorseCount)
		{
			targetHorseindex = panelCommandHorseCount - 1;
		}
		if (targetHorseindex < 0 && panelCommandHorseCount >= 1)
		{
			targetHorseindex = 0;
		}
		setHorseActive();
		// Capacities passed are farmLv mothers, farmLv * 3 farm horses and stableCountMax race
		// horses, together with the counts placed and the server's level limits.
		horseIconPanel.setCount(farmLv, stableLv, motherPlaceIndex, farmLv, childPlaceIndex, farmLv * 3, stableCountNow, stableCountMax, recv.farmLvLimit, recv.stableLvLimit);
		// Slots past the horse count lose their models, icons and data.
		for (; l < horseData.Length; l++)
		{
			string name = "horseAdultHi(Clone)" + l.ToString("D2");
			Transform horseTransform = world.transform.Find(name);
			if (horseTransform != null)
			{
				UnityEngine.Object.Destroy(horseTransform.gameObject);
			}
			name = "horseBabyHi(Clone)" + l.ToString("D2");
			horseTransform = world.transform.Find(name);
			if (horseTransform != null)
			{
				UnityEngine.Object.Destroy(horseTransform.gameObject);
			}
			horseIconPanel.delIcon(l);
			horseData[l] = null;
		}
		horseIconPanel.setHorseCountWindowPosition();
		// After the tutorial, when no horse has a pending action, the calendar button plays a
		// pickup effect.
		if (recv.tutorialStep >= 500 && SingletonMonoBehaviour<DataManager>.Instance.appInfo.restActionCount == 0)
		{
			farmMenu.Calendar.PlayEffectAdvanceDatePickup();
		}
	}

	/// <summary>
	/// Called by name from the title dialog; only OK changes scene.
	/// </summary>
	public void goTitleCallBack(Dialog.BUTTON type)
	{
		if (type == Dialog.BUTTON.OK)
		{
			SingletonMonoBehaviour<SceneManager>.Instance.changeScenePopWithPush("sceneTitle", true, true, true, 0.2f);
		}
	}

	/// <summary>
	/// Clears the event flag and stops the music, then opens the newspaper-layout race scene when
	/// DataManager's flag is set, otherwise the standard race scene.
	/// </summary>
	public void goRaceOffline()
	{
		eventManager.clearEventFlag();
		SoundManager.stopBgm();
		if (SingletonMonoBehaviour<DataManager>.Instance.offlineraceNewspaperLayoutRenewalFlag)
		{
			SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneOfflineRaceMain", true, true, false);
			return;
		}
		SingletonMonoBehaviour<SceneManager>.Instance.changeSceneDisableWithPush("sceneRaceMain");
	}

	/// <summary>
	/// Reports the online race tutorial as finished; its callback asks for a refresh.
	/// </summary>
	public void sendOnlineRaceTutolialFinish()
	{
		HttpConnectionFarmOnlineRaceTutorialFinish httpConnectionFarmOnlineRaceTutorialFinish = new HttpConnectionFarmOnlineRaceTutorialFinish();
		httpConnectionFarmOnlineRaceTutorialFinish.initSendData();
		HttpConnection.CallBack cb = sendOnlineRaceTutolialFinishCallBack;
		LayerConnection.ConnectionStart(httpConnectionFarmOnlineRaceTutorialFinish, cb);
	}

	public void sendOnlineRaceTutolialFinishCallBack(HttpConnectionScriptBase script)
	{
		setSendNextWeekFlag();
	}

	public void sendTownTutolialFinish()
	{
		HttpConnectionFarmTownTutorialFinish httpConnectionFarmTownTutorialFinish = new HttpConnectionFarmTownTutorialFinish();
		httpConnectionFarmTownTutorialFinish.initSendData();
		HttpConnection.CallBack cb = sendTownTutolialFinishCallBack;
		LayerConnection.ConnectionStart(httpConnectionFarmTownTutorialFinish, cb);
	}

	/// <summary>
	/// Plays the town pickup effect before the refresh is requested.
	/// </summary>
	public void sendTownTutolialFinishCallBack(HttpConnectionScriptBase script)
	{
		farmMenu.MainContents.PlayPickupEffectTown();
		setSendNextWeekFlag();
	}

	public void launchFineHorseSoulTutoriallWebView()
	{
		webView.Launch("sceneWebView", "種抽選", "tutorial_gacha/fineHorseSoul", false, false, false);
	}

	/// <summary>
	/// Uses week event id 34, the same id whose presence in a reply queues the club tutorial.
	/// </summary>
	public void SendClubTutorialFinish()
	{
		SendWeekEventFinish(34);
	}

	/// <summary>
	/// Reports a finished week event; the callback only asks for a refresh.
	/// </summary>
	private void SendWeekEventFinish(int i_weekEventId)
	{
		ConnectionFarmWeekEventFinish.SendParameter sendParameter = new ConnectionFarmWeekEventFinish.SendParameter();
		sendParameter.weekEventId = i_weekEventId;
		ConnectionFarmWeekEventFinish connectionFarmWeekEventFinish = new ConnectionFarmWeekEventFinish();
		connectionFarmWeekEventFinish.initSendData(sendParameter);
		LayerConnection.ConnectionStart(connectionFarmWeekEventFinish, SendWeekEventFinishCallBack);
	}

	public void SendWeekEventFinishCallBack(HttpConnectionScriptBase script)
	{
		setSendNextWeekFlag();
	}

	public void clearEventFlag()
	{
		eventManager.clearEventFlag();
	}

	/// <summary>
	/// Looks up item 100010 and shows an item use dialog for it; confirming calls sendNextWeek with
	/// the menu's pending count.
	/// </summary>
	private void goRecoverActionPoint(string str)
	{
		HttpConnectionFarmGetItemInfo httpConnectionFarmGetItemInfo = new HttpConnectionFarmGetItemInfo();
		httpConnectionFarmGetItemInfo.initSendData(100010);
		HttpConnection.CallBack cb = recvGetItemInfo;
		LayerConnection.ConnectionStart(httpConnectionFarmGetItemInfo, cb);
	}

	private void recvGetItemInfo(HttpConnectionScriptBase script)
	{
		HttpConnectionFarmGetItemInfo httpConnectionFarmGetItemInfo = (HttpConnectionFarmGetItemInfo)script;
		DialogItemUse.start(base.gameObject, -300f, httpConnectionFarmGetItemInfo.itemInfo, -1, 0, null, "callBackUseItem");
	}

	private void callBackUseItem(DialogItemUse.BUTTON type)
	{
		if (type == DialogItemUse.BUTTON.OK)
		{
			sendNextWeek(farmMenu.NextSendCount);
		}
	}

	/// <summary>
	/// Selects the horse by id, moving the strip only when the slot changed, opens its status, and
	/// shows a fixed message at y = 707; closing it requests a refresh.
	/// </summary>
	private void goInStabelMessage(int horseId)
	{
		int previousIndex = targetHorseindex;
		targetHorseindex = getHorseIndex(horseId);
		if (previousIndex != targetHorseindex)
		{
			commandPanelMoveIndex(targetHorseindex);
		}
		changeStatusMode(true);
		string[] text = new string[1] { "入厩の準備が整いましたよ。デビュー戦が楽しみですね！" };
		GameObject gameObject = Comment.start(panelAnchorUp, -150f, text, "common_message_face_1_0");
		gameObject.transform.localPosition = new Vector3(0f, 707f, -150f);
		Comment comment = gameObject.GetComponent<Comment>();
		comment.setCallBack(base.gameObject, "callBackEventMessage");
	}

	/// <summary>
	/// Same flow as goInStabelMessage with a different message and face.
	/// </summary>
	private void goBreedingMessage(int horseId)
	{
		int previousIndex = targetHorseindex;
		targetHorseindex = getHorseIndex(horseId);
		if (previousIndex != targetHorseindex)
		{
			commandPanelMoveIndex(targetHorseindex);
		}
		changeStatusMode(true);
		string[] text = new string[1] { "4月は種付けのシーズンですよ。今年は何を付けましょうか。" };
		GameObject gameObject = Comment.start(panelAnchorUp, -150f, text, "common_message_face_2_0");
		gameObject.transform.localPosition = new Vector3(0f, 707f, -150f);
		Comment comment = gameObject.GetComponent<Comment>();
		comment.setCallBack(base.gameObject, "callBackEventMessage");
	}

	/// <summary>
	/// argData holds [horse id, memory, ArrayList] and optionally a bool at index 3 saying whether
	/// the next race is overseas. A horse id of -1 is logged and ends the method; otherwise the
	/// horse is selected and the training refresh dialog opens with its status.
	/// </summary>
	private void goHorseTrainingRefresh(ArrayList argData)
	{
		int horseId = (int)argData[0];
		int memory = (int)argData[1];
		ArrayList arrayList = (ArrayList)argData[2];
		bool nextIsOverseaRace = false;
		if (argData.Count >= 4)
		{
			nextIsOverseaRace = (bool)argData[3];
		}
		if (horseId == -1)
		{
			UtilityFunction.debugLog("LayerFarmStableStatus::goHorseTrainingRefresh horseId = " + horseId);
			return;
		}
		int previousIndex = targetHorseindex;
		targetHorseindex = getHorseIndex(horseId);
		if (previousIndex != targetHorseindex)
		{
			commandPanelMoveIndex(targetHorseindex);
		}
		changeStatusMode(true);
		HorseBase.STATUS status = horseData[targetHorseindex].Status;
		DialogRecover.start(DialogRecover.MODE.TRAINING_REFRESH, base.gameObject, -200f, horseId, memory, arrayList, status, nextIsOverseaRace);
	}

	/// <summary>
	/// Same argument layout without the optional bool; the recover dialog's comment is turned on
	/// only when no tutorial object exists.
	/// </summary>
	private void goHorseRecover(ArrayList argData)
	{
		int horseId = (int)argData[0];
		int memory = (int)argData[1];
		ArrayList arrayList = (ArrayList)argData[2];
		int previousIndex = targetHorseindex;
		targetHorseindex = getHorseIndex(horseId);
		if (previousIndex != targetHorseindex)
		{
			commandPanelMoveIndex(targetHorseindex);
		}
		changeStatusMode(true);
		HorseBase.STATUS status = horseData[targetHorseindex].Status;
		GameObject gameObject = DialogRecover.start(DialogRecover.MODE.RECOVER, base.gameObject, -200f, horseId, memory, arrayList, status);
		DialogRecover dialogRecover = gameObject.GetComponent<DialogRecover>();
		dialogRecover.ActivateComment = tutorialObj == null;
	}

	/// <summary>
	/// Same as goHorseTrainingRefresh but opens the dialog in REFRESH mode.
	/// </summary>
	private void goHorseRefresh(ArrayList argData)
	{
		int horseId = (int)argData[0];
		int memory = (int)argData[1];
		ArrayList arrayList = (ArrayList)argData[2];
		bool nextIsOverseaRace = false;
		if (argData.Count >= 4)
		{
			nextIsOverseaRace = (bool)argData[3];
		}
		if (horseId == -1)
		{
			UtilityFunction.debugLog("LayerFarmStableStatus::goHorseRefresh horseId = " + horseId);
			return;
		}
		int previousIndex = targetHorseindex;
		targetHorseindex = getHorseIndex(horseId);
		if (previousIndex != targetHorseindex)
		{
			commandPanelMoveIndex(targetHorseindex);
		}
		changeStatusMode(true);
		HorseBase.STATUS status = horseData[targetHorseindex].Status;
		DialogRecover.start(DialogRecover.MODE.REFRESH, base.gameObject, -200f, horseId, memory, arrayList, status, nextIsOverseaRace);
	}

	/// <summary>
	/// Selects a horse and also schedules a refresh through homeUpdateFlag; the variant below only
	/// selects.
	/// </summary>
	public void goSelectHorse(int horseId)
	{
		switchTargetHorse(horseId);
		SingletonMonoBehaviour<DataManager>.Instance.appInfo.homeUpdateFlag = true;
	}

	public void goSelectHorseWithoutHomeUpdate(int horseId)
	{
		switchTargetHorse(horseId);
	}

	/// <summary>
	/// Unknown ids leave the selection unchanged; otherwise it opens the status view and pushes the
	/// horse's data into an open status panel.
	/// </summary>
	private void switchTargetHorse(int horseId)
	{
		int previousIndex = targetHorseindex;
		int horseIndex = getHorseIndex(horseId);
		if (horseIndex == -1)
		{
			return;
		}
		targetHorseindex = horseIndex;
		if (previousIndex != targetHorseindex)
		{
			commandPanelMoveIndex(targetHorseindex);
		}
		changeStatusMode(true);
		if ((bool)panelHorseStatus)
		{
			FarmStatusBase farmStatus = panelHorseStatus.GetComponent<FarmStatusBase>();
			farmStatus.setStatus(horseData[targetHorseindex]);
		}
	}

	/// <summary>
	/// Shows a horse's comment and stores the data for the callbacks. Key no_race sends a flag to
	/// the server when closed; key retire leads to the retire flow for a race horse (state 1) and
	/// the sell dialog for any other horse. Other keys get no callback.
	/// </summary>
	private void goHorseComment(Hashtable ht)
	{
		eventHorseComment = ht;
		string key = (string)ht["key"];
		int horseId = int.Parse((string)ht["id"]);
		string face = (string)ht["face"];
		string commentText = (string)ht["comment"];
		int previousIndex = targetHorseindex;
		targetHorseindex = getHorseIndex(horseId);
		if (previousIndex != targetHorseindex)
		{
			commandPanelMoveIndex(targetHorseindex);
		}
		changeStatusMode(true);
		string[] commentLines = new string[1] { commentText };
		GameObject gameObject = Comment.start(panelAnchorUp, -150f, commentLines, face);
		gameObject.transform.localPosition = new Vector3(0f, 707f, -150f);
		Comment comment = gameObject.GetComponent<Comment>();
		if (key == "no_race")
		{
			comment.setCallBack(base.gameObject, "callBackHorseComment");
		}
		if (key == "retire")
		{
			HorseBase horseBase = horseData[targetHorseindex];
			if (horseBase.Status.State == 1)
			{
				comment.setCallBack(base.gameObject, "callBackHorseCommentRetire");
			}
			else
			{
				comment.setCallBack(base.gameObject, "callBackHorseCommentSell");
			}
		}
	}

	/// <summary>
	/// Sends the comment key and horse id to the server; the reply triggers a refresh.
	/// </summary>
	private void callBackHorseComment()
	{
		string key = (string)eventHorseComment["key"];
		int horseId = int.Parse((string)eventHorseComment["id"]);
		HttpConnectionFarmHorseCommentSetFlag httpConnectionFarmHorseCommentSetFlag = new HttpConnectionFarmHorseCommentSetFlag();
		httpConnectionFarmHorseCommentSetFlag.initSendData(key, horseId);
		HttpConnection.CallBack cb = recvHorseComment;
		LayerConnection.ConnectionStart(httpConnectionFarmHorseCommentSetFlag, cb);
		eventHorseComment = null;
	}

	/// <summary>
	/// Only when Sex is neither 0 nor 2 is the server asked whether the horse can become a
	/// broodmare; for the other two values nothing follows.
	/// </summary>
	private void callBackHorseCommentRetire()
	{
		HorseBase horseBase = horseData[targetHorseindex];
		if (horseBase.Status.Sex != 0 && horseBase.Status.Sex != 2)
		{
			HttpConnectionCheckEnterBroodmare httpConnectionCheckEnterBroodmare = new HttpConnectionCheckEnterBroodmare();
			httpConnectionCheckEnterBroodmare.initSendData();
			HttpConnection.CallBack cb = recvCheckEnterBroodmare;
			LayerConnection.ConnectionStart(httpConnectionCheckEnterBroodmare, cb);
		}
	}

	/// <summary>
	/// Opens the sell dialog of the open status panel, if any, and drops the stored comment.
	/// </summary>
	private void callBackHorseCommentSell()
	{
		if ((bool)panelHorseStatus)
		{
			FarmStatusBase farmStatus = panelHorseStatus.GetComponent<FarmStatusBase>();
			farmStatus.sellDialog();
		}
		eventHorseComment = null;
	}

	/// <summary>
	/// Return code 2 announces the retirement with the stored comment face and asks whether to keep
	/// the horse as a broodmare; any other code goes to the sell dialog.
	/// </summary>
	private void recvCheckEnterBroodmare(HttpConnectionScriptBase script)
	{
		HttpConnectionCheckEnterBroodmare httpConnectionCheckEnterBroodmare = (HttpConnectionCheckEnterBroodmare)script;
		HorseBase horseBase = horseData[targetHorseindex];
		if (httpConnectionCheckEnterBroodmare.returnCode == 2)
		{
			string[] text = new string[1] { "[00FF00]" + horseBase.Status.Name + "[FFFFFF]を引退させました。" };
			string face = (string)eventHorseComment["face"];
			GameObject gameObject = Comment.start(panelAnchorUp, -150f, text, face);
			gameObject.transform.localPosition = new Vector3(0f, 707f, -150f);
			Dialog.start(base.gameObject, -200f, Dialog.STYLE.OK_NG, "繁殖牝馬として牧場に迎えますか？", "callBackEnterBroodmare");
		}
		else
		{
			callBackHorseCommentSell();
		}
	}

	/// <summary>
	/// OK sends the selected horse's id to enter it as a broodmare; any other answer goes to the
	/// sell dialog.
	/// </summary>
	private void callBackEnterBroodmare(DialogItemUse.BUTTON type)
	{
		HorseBase horseBase = horseData[targetHorseindex];
		if (type == DialogItemUse.BUTTON.OK)
		{
			HttpConnectionEnterBroodmare httpConnectionEnterBroodmare = new HttpConnectionEnterBroodmare();
			httpConnectionEnterBroodmare.initSendData(horseBase.Status.Id);
			HttpConnection.CallBack cb = recvEnterBroodmare;
			LayerConnection.ConnectionStart(httpConnectionEnterBroodmare, cb);
		}
		else
		{
			callBackHorseCommentSell();
		}
	}

	private void recvEnterBroodmare(HttpConnectionScriptBase script)
	{
		callBackEventMessage();
	}

	private void recvHorseComment(HttpConnectionScriptBase script)
	{
		callBackEventMessage();
	}

	/// <summary>
	/// Every comment and dialog path ends here, so the next idle Update refreshes farm state.
	/// </summary>
	private void callBackEventMessage()
	{
		SingletonMonoBehaviour<DataManager>.Instance.appInfo.homeUpdateFlag = true;
	}

	/// <summary>
	/// Three states per frame: no swipe, where a touch inside the strip's band starts one and no
	/// touch lets the strip glide or snap; held, where the strip follows the drag; released, where
	/// the slot under the center is selected and a throw speed may be set. After that it highlights
	/// the icon and records this frame's touch x.
	/// </summary>
	private void horseCommandSwipe()
	{
		Vector2 vector = new Vector2(0f, 0f);
		float x = 0f;
		if (!swipeFlag)
		{
			if (ResolutionSupport.checkTouch() && !SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading())
			{
				vector = ResolutionSupport.getTouchPosBottom();
				// The band 324 < y < 464 is in bottom-anchor coordinates; touches outside it never
				// start a swipe.
				if (324f < vector.y && vector.y < 464f)
				{
					swipeFlag = true;
					swipeStartPos = vector;
					swipeLastPos = vector;
					PanelCcommnadPosX = panelHorseIcon.transform.localPosition.x;
				}
			}
			else
			{
				// Only when no finger is down does the strip glide or snap.
				commandPanelAutoMove();
			}
		}
		else if (ResolutionSupport.checkTouch())
		{
			vector = ResolutionSupport.getTouchPosBottom();
			swipeLastPos = vector;
			Vector2 vector2 = new Vector2(swipeLastPos.x - swipeStartPos.x, swipeLastPos.y - swipeStartPos.y);
			float x2 = PanelCcommnadPosX + vector2.x;
			// The strip moves only horizontally; y and z are forced to 0.
			panelHorseIcon.transform.localPosition = new Vector3(x2, 0f, 0f);
			x = vector.x;
		}
		else
		{
			swipeFlag = false;
			targetHorseindex = PanelHorseindex_Select();
			// A throw needs a nonzero oldest sample, so a release within four frames of the drag's
			// start throws nothing. For example samples [100, 130, 170, 220] give a speed of 120.
			if (panelCommandOldPosX[0] != 0f)
			{
				panelCommandThrowSpeed = panelCommandOldPosX[3] - panelCommandOldPosX[0];
			}
		}
		commandPanelPickup();
		// Shifts the history left; frames without a drag record 0.
		for (int i = 0; i < 3; i++)
		{
			panelCommandOldPosX[i] = panelCommandOldPosX[i + 1];
		}
		panelCommandOldPosX[3] = x;
	}

	public void cancelSwipe()
	{
		swipeFlag = false;
	}

	/// <summary>
	/// With a throw speed, moves the strip by a tenth of it and subtracts the larger of 12 and a
	/// tenth of the speed, so 300 moves 30 and drops to 270, then 27 and 243, until a speed of 12
	/// or less becomes 0. Without one, it pulls the strip back inside its range by 48 per frame or
	/// eases it by up to 6 per frame onto the nearest slot.
	/// </summary>
	private void commandPanelAutoMove()
	{
		Vector3 localPosition = panelHorseIcon.transform.localPosition;
		// C# remainder keeps the sign of x, so for the usual negative x the offset lies between
		// -160 and 0.
		float slotOffset = localPosition.x % PANEL_COMMAND_DISTANCE;
		float moveX = 0f;
		if (panelCommandThrowSpeed != 0f)
		{
			localPosition.x += panelCommandThrowSpeed / 10f;
			panelHorseIcon.transform.localPosition = localPosition;
			float deceleration = 12f;
			if (Mathf.Abs(panelCommandThrowSpeed) / 10f > deceleration)
			{
				deceleration = Mathf.Abs(panelCommandThrowSpeed) / 10f;
			}
			if (Mathf.Abs(panelCommandThrowSpeed) > deceleration)
			{
				if (panelCommandThrowSpeed > 0f)
				{
					panelCommandThrowSpeed -= deceleration;
				}
				else
				{
					panelCommandThrowSpeed += deceleration;
				}
			}
			else
			{
				panelCommandThrowSpeed = 0f;
			}
		}
		else
		{
			// Stops when within 1 pixel of a slot and not past the first icon.
			if (!(slotOffset < -1f) && !(1f < slotOffset) && !(0f < localPosition.x))
			{
				return;
			}
			slotOffset = Mathf.Abs(slotOffset);
			// Past the first icon (x > 0) it moves back 48 per frame, or exactly to 0 when closer.
			if (0f < localPosition.x)
			{
				if (48f < localPosition.x)
				{
					moveX = -48f;
				}
				else
				{
					moveX = 0f - localPosition.x;
				}
			}
			else if ((float)(panelCommandHorseCount - 1) * PANEL_COMMAND_DISTANCE < 0f - localPosition.x)
			{
				if ((float)(panelCommandHorseCount - 1) * PANEL_COMMAND_DISTANCE - localPosition.x > -48f)
				{
					moveX = 48f;
				}
				else if (panelCommandHorseCount > 0)
				{
					moveX = (float)(panelCommandHorseCount - 1) * PANEL_COMMAND_DISTANCE + localPosition.x;
				}
				else
				{
					moveX = slotOffset;
				}
			}
			else if (slotOffset < PANEL_COMMAND_DISTANCE / 2f)
			{
				if (6f < slotOffset)
				{
					moveX = 6f;
				}
				else
				{
					moveX = slotOffset;
				}
			}
			else if (6f < PANEL_COMMAND_DISTANCE - slotOffset)
			{
				moveX = -6f;
			}
			else
			{
				moveX = 0f - (PANEL_COMMAND_DISTANCE - slotOffset);
			}
			localPosition.x += moveX;
			panelHorseIcon.transform.localPosition = localPosition;
		}
	}

	/// <summary>
	/// Converts strip x to a slot: -(int)((x + 2) / 160 - 0.2), clamped to 0 to count - 1. For
	/// example x = -290 gives -288 / 160 - 0.2 = -2.0, which is slot 2, and x = -200 gives -1.4375,
	/// truncated to slot 1. With no horses it returns -1.
	/// </summary>
	public int PanelHorseindex_Select()
	{
		Vector3 localPosition = panelHorseIcon.transform.localPosition;
		float slotOffset = localPosition.x % PANEL_COMMAND_DISTANCE;
		int result = -1;
		if (panelCommandHorseCount > 0 && (!(-1f > slotOffset) || !(slotOffset > 1f)))
		{
			result = (int)((localPosition.x + 2f) / PANEL_COMMAND_DISTANCE - 0.2f) * -1;
			if (panelCommandHorseCount - 1 < result)
			{
				result = panelCommandHorseCount - 1;
			}
			if (result < 0)
			{
				result = 0;
			}
			else if (result >= panelCommandHorseCount - 1)
			{
				result = panelCommandHorseCount - 1;
			}
		}
		return result;
	}

	/// <summary>
	/// Highlights the slot under the strip's center with full color, y = -100 and scale 1.25, and
	/// greys the rest at y = -120 and scale 1, tweening over 0.05 seconds. Every slot below the
	/// count needs an icon object or Find fails.
	/// </summary>
	public void commandPanelPickup()
	{
		int selectedIndex = PanelHorseindex_Select();
		for (int i = 0; i < panelCommandHorseCount; i++)
		{
			string name = HORSE_ICON + i.ToString("D2");
			GameObject gameObject = panelHorseIcon.transform.Find(name).gameObject;
			Color color = new Color(0.5f, 0.5f, 0.5f, 1f);
			Vector3 localPosition = gameObject.transform.localPosition;
			localPosition.y = -120f;
			Vector3 localScale = gameObject.transform.localScale;
			localScale.x = (localScale.y = 1f);
			if (i == selectedIndex)
			{
				color = new Color(1f, 1f, 1f, 1f);
				localPosition.y = -100f;
				localScale.x = (localScale.y = 1.25f);
			}
			GameObject background = gameObject.transform.Find("Button/Background").gameObject;
			NGUISupport.changeSpriteColor(background, color);
			GameObject horseIcon = gameObject.transform.Find("Sprite (iconHorse)").gameObject;
			NGUISupport.changeSpriteColor(horseIcon, color);
			TweenPosition.Begin(gameObject, 0.05f, localPosition);
			TweenScale.Begin(gameObject, 0.05f, localScale);
		}
	}

	/// <summary>
	/// Puts the strip exactly on a slot: slot 3 gives x = -480. Nothing is clamped here.
	/// </summary>
	private void commandPanelMoveIndex(int index)
	{
		Vector3 localPosition = panelHorseIcon.transform.localPosition;
		localPosition.x = (0f - PANEL_COMMAND_DISTANCE) * (float)index;
		panelHorseIcon.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Advances the farm/stable fade by one step per call. At idle steps it starts a fade when the
	/// selected horse is in the other set, or when forced, and otherwise eases the camera and keeps
	/// the music. Fading steps darken a full-screen plane, swap the sets at its darkest point, fade
	/// it back and remove it.
	/// </summary>
	public void changeHomeModelManager(int index, bool forceSwitch = false)
	{
		// The lock applies only at idle steps, so a fade already started always finishes.
		if (modelChangeLock && !forceSwitch && (modelChangeStep == 0 || modelChangeStep == 10))
		{
			return;
		}
		switch (modelChangeStep)
		{
		case 0:
			// From the farm, a selected race horse (state 1) or a forced call starts the fade;
			// place changes now, before the sets swap.
			if (forceSwitch || horseData[index].Status.State == 1)
			{
				modelChangeStep = 1;
				place = PLACE.STABLE;
				SwitchDressUpPlace(FarmDressUpDirector.PlaceType.Stables);
				// The plane is created under this layer at z = 30 and starts fully transparent.
				fadePlane = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/Common/CommonFadePlane"));
				fadePlane.transform.parent = base.gameObject.transform;
				fadePlane.transform.localPosition = new Vector3(0f, 0f, 30f);
				fadePlane.transform.localScale = new Vector3(1f, 1f, 1f);
				GameObject fadeSprite = fadePlane.transform.Find("Sprite (CommonDummy)").gameObject;
				NGUISupport.changeSpriteColor(fadeSprite, new Color(0f, 0f, 0f, 0f));
			}
			else
			{
				// No fade needed: the camera keeps easing toward the selected farm horse unless a
				// status view owns the camera.
				if (!statusMode)
				{
					cameraMoveFarm();
				}
				if (SoundManager.getNowBgm() != SoundManager.BGM.FARM && SoundManager.getNextBgm() != SoundManager.BGM.FARM)
				{
					SoundManager.nextBgm(SoundManager.BGM.FARM);
				}
			}
			break;
		case 1:
		case 2:
		case 3:
		{
			// Alpha 3, 6, 1 over steps 1 to 3; step 4 then swaps the sets behind the plane.
			GameObject fadeSprite = fadePlane.transform.Find("Sprite (CommonDummy)").gameObject;
			float alpha = 0f;
			switch (modelChangeStep)
			{
			case 1:
				alpha = 3f;
				break;
			case 2:
				alpha = 6f;
				break;
			case 3:
				alpha = 1f;
				break;
			}
			NGUISupport.changeSpriteColor(fadeSprite, new Color(0f, 0f, 0f, alpha));
			modelChangeStep++;
			break;
		}
		case 4:
			changeHomeModelStable();
			modelChangeStep++;
			break;
		case 5:
		case 6:
		{
			GameObject fadeSprite = fadePlane.transform.Find("Sprite (CommonDummy)").gameObject;
			float alpha = 0f;
			switch (modelChangeStep)
			{
			case 5:
				alpha = 6f;
				break;
			case 6:
				alpha = 3f;
				break;
			}
			NGUISupport.changeSpriteColor(fadeSprite, new Color(0f, 0f, 0f, alpha));
			modelChangeStep++;
			break;
		}
		// The fade is done; the plane is destroyed and the stable is idle at step 10.
		case 7:
			UnityEngine.Object.Destroy(fadePlane);
			fadePlane = null;
			modelChangeStep = 10;
			if (tutorial != null)
			{
				tutorial.modelChangeStep = 10;
			}
			break;
		case 10:
			// The mirror of step 0: a selected horse that is not a race horse, or a forced call,
			// starts the fade back to the farm.
			if (forceSwitch || horseData[index].Status.State != 1)
			{
				modelChangeStep = 11;
				place = PLACE.FARM;
				SwitchDressUpPlace(FarmDressUpDirector.PlaceType.Farm);
				fadePlane = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/Common/CommonFadePlane"));
				fadePlane.transform.parent = base.gameObject.transform;
				fadePlane.transform.localPosition = new Vector3(0f, 0f, 30f);
				fadePlane.transform.localScale = new Vector3(1f, 1f, 1f);
				GameObject fadeSprite = fadePlane.transform.Find("Sprite (CommonDummy)").gameObject;
				NGUISupport.changeSpriteColor(fadeSprite, new Color(0f, 0f, 0f, 0f));
			}
			else
			{
				if (!statusMode)
				{
					cameraMoveStable();
				}
				if (SoundManager.getNowBgm() != SoundManager.BGM.STABLE && SoundManager.getNextBgm() != SoundManager.BGM.STABLE)
				{
					SoundManager.nextBgm(SoundManager.BGM.STABLE);
				}
			}
			break;
		case 11:
		case 12:
		case 13:
		{
			GameObject fadeSprite = fadePlane.transform.Find("Sprite (CommonDummy)").gameObject;
			float alpha = 0f;
			switch (modelChangeStep)
			{
			case 11:
				alpha = 3f;
				break;
			case 12:
				alpha = 6f;
				break;
			case 13:
				alpha = 1f;
				break;
			}
			NGUISupport.changeSpriteColor(fadeSprite, new Color(0f, 0f, 0f, alpha));
			modelChangeStep++;
			break;
		}
		case 14:
			changeHomeModelFarm();
			modelChangeStep++;
			break;
		case 15:
		case 16:
		{
			GameObject fadeSprite = fadePlane.transform.Find("Sprite (CommonDummy)").gameObject;
			float alpha = 0f;
			switch (modelChangeStep)
			{
			case 15:
				alpha = 6f;
				break;
			case 16:
				alpha = 3f;
				break;
			}
			NGUISupport.changeSpriteColor(fadeSprite, new Color(0f, 0f, 0f, alpha));
			modelChangeStep++;
			break;
		}
		// Back to farm idle at step 0; the tutorial gets the value in the common update below.
		case 17:
			UnityEngine.Object.Destroy(fadePlane);
			fadePlane = null;
			modelChangeStep = 0;
			break;
		}
		// The tutorial gets every new step, including the value 10 already given in case 7.
		if (tutorial != null)
		{
			tutorial.modelChangeStep = modelChangeStep;
		}
	}

	/// <summary>
	/// Shows the farm set, reapplies season textures and the farm lightmap, snaps the camera to the
	/// selected horse when no status view is open, and updates which horses are visible.
	/// </summary>
	private void changeHomeModelFarm()
	{
		farmModel.SetActive(true);
		stableModel.SetActive(false);
		changeSeasonFarmModel();
		string farmModelName = getFarmModelName(farmLv);
		LightmapSupport.ChangeLightmap(farmModelName);
		if (!statusMode)
		{
			// Only the roll of 0 survives, because cameraMoveFarm(true) replaces pitch and yaw
			// right after.
			camera3D.transform.localEulerAngles = new Vector3(15f, 207f, 0f);
			cameraMoveFarm(true);
		}
		setHorseActive();
	}

	/// <summary>
	/// Shows the stable set with its lightmap, snaps the camera to the selected race horse when no
	/// status view is open, and updates visibility.
	/// </summary>
	private void changeHomeModelStable()
	{
		farmModel.SetActive(false);
		stableModel.SetActive(true);
		LightmapSupport.ChangeLightmap("Kyusha");
		if (!statusMode)
		{
			cameraMoveStable(true);
		}
		setHorseActive();
	}

	/// <summary>
	/// Aims the farm camera at the selected broodmare or farm horse using its placement row, or at
	/// the level default for any other horse. Without skip it moves a tenth of the gap per frame
	/// (at least 0.05 degrees pitch and 0.1 yaw); with skip it snaps. For example pitch 9 toward 15
	/// becomes 9.6.
	/// </summary>
	private void cameraMoveFarm(bool skip = false)
	{
		int farmLevelIndex = farmLv - 1;
		HorseBase horseBase = null;
		if (targetHorseindex >= 0)
		{
			horseBase = horseData[targetHorseindex];
		}
		Vector3 localEulerAngles = camera3D.transform.localEulerAngles;
		float targetPitch = farmCamRot[farmLevelIndex, 0];
		float targetYaw = farmCamRot[farmLevelIndex, 1];
		if (horseBase != null)
		{
			if (horseBase.Status.State == 2)
			{
				targetPitch = farmMotherPos[farmLevelIndex, horseBase.Status.placeIndex, 4];
				targetYaw = farmMotherPos[farmLevelIndex, horseBase.Status.placeIndex, 5];
			}
			else if (horseBase.Status.State == 0)
			{
				targetPitch = farmChildrenPos[farmLevelIndex, horseBase.Status.placeIndex, 4];
				targetYaw = farmChildrenPos[farmLevelIndex, horseBase.Status.placeIndex, 5];
			}
		}
		if (!skip)
		{
			if (Mathf.Abs(localEulerAngles.x - targetPitch) > 0.05f)
			{
				float pitchStep = Mathf.Abs(localEulerAngles.x - targetPitch) / 10f;
				if (pitchStep < 0.05f)
				{
					pitchStep = 0.05f;
				}
				if (localEulerAngles.x > targetPitch)
				{
					localEulerAngles.x -= pitchStep;
				}
				else
				{
					localEulerAngles.x += pitchStep;
				}
			}
		}
		else
		{
			localEulerAngles.x = targetPitch;
		}
		if (!skip)
		{
			if (Mathf.Abs(localEulerAngles.y - targetYaw) > 0.1f)
			{
				float yawStep = Mathf.Abs(localEulerAngles.y - targetYaw) / 10f;
				if (yawStep < 0.1f)
				{
					yawStep = 0.1f;
				}
				if (localEulerAngles.y > targetYaw)
				{
					localEulerAngles.y -= yawStep;
				}
				else
				{
					localEulerAngles.y += yawStep;
				}
			}
		}
		else
		{
			localEulerAngles.y = targetYaw;
		}
		// Position and zoom are not eased; they are set to the level's values every call.
		camera3D.transform.localPosition = new Vector3(farmCamPos[farmLevelIndex, 0], farmCamPos[farmLevelIndex, 1], farmCamPos[farmLevelIndex, 2]);
		camera3D.transform.localEulerAngles = localEulerAngles;
		SuperCamera superCamera = camera3D.GetComponent<SuperCamera>();
		superCamera.zoom = farmCamPos[farmLevelIndex, 3];
		superCamera.startZoom = farmCamPos[farmLevelIndex, 3];
		superCamera.endZoom = farmCamPos[farmLevelIndex, 3];
	}

	/// <summary>
	/// Finds the selected horse's stall by counting race horses before it from the level's first
	/// stall, the same order recvInformationHorse used to place them. It then eases or snaps like
	/// cameraMoveFarm; when the selection is not a race horse nothing changes.
	/// </summary>
	private void cameraMoveStable(bool skip = false)
	{
		int stableLevelIndex = stableLv - 1;
		int stallIndex = stableLvIndex[stableLevelIndex];
		bool flag = false;
		for (int i = 0; i < panelCommandHorseCount; i++)
		{
			if (horseData[i] != null && horseData[i].Status.State == 1)
			{
				if (i == targetHorseindex)
				{
					flag = true;
					break;
				}
				stallIndex++;
			}
		}
		if (!flag)
		{
			return;
		}
		Vector3 localEulerAngles = camera3D.transform.localEulerAngles;
		float targetPitch = stableRaceRot[stableLevelIndex, stallIndex, 0];
		if (!skip)
		{
			if (Mathf.Abs(localEulerAngles.x - targetPitch) > 0.05f)
			{
				float pitchStep = Mathf.Abs(localEulerAngles.x - targetPitch) / 10f;
				if (pitchStep < 0.05f)
				{
					pitchStep = 0.05f;
				}
				if (localEulerAngles.x > targetPitch)
				{
					localEulerAngles.x -= pitchStep;
				}
				else
				{
					localEulerAngles.x += pitchStep;
				}
			}
		}
		else
		{
			localEulerAngles.x = targetPitch;
		}
		float targetYaw = stableRaceRot[stableLevelIndex, stallIndex, 1];
		if (!skip)
		{
			if (Mathf.Abs(localEulerAngles.y - targetYaw) > 0.1f)
			{
				float yawStep = Mathf.Abs(localEulerAngles.y - targetYaw) / 10f;
				if (yawStep < 0.1f)
				{
					yawStep = 0.1f;
				}
				if (localEulerAngles.y > targetYaw)
				{
					localEulerAngles.y -= yawStep;
				}
				else
				{
					localEulerAngles.y += yawStep;
				}
			}
		}
		else
		{
			localEulerAngles.y = targetYaw;
		}
		camera3D.transform.localPosition = new Vector3(stableCamPos[stableLevelIndex, 0], stableCamPos[stableLevelIndex, 1], stableCamPos[stableLevelIndex, 2]);
		camera3D.transform.localEulerAngles = new Vector3(localEulerAngles.x, localEulerAngles.y, 0f);
		SuperCamera superCamera = camera3D.GetComponent<SuperCamera>();
		superCamera.zoom = stableCamPos[stableLevelIndex, 3];
		superCamera.startZoom = stableCamPos[stableLevelIndex, 3];
		superCamera.endZoom = stableCamPos[stableLevelIndex, 3];
	}

	/// <summary>
	/// Runs every frame in status mode. With no selection it goes back to the strip. Otherwise it
	/// makes sure the status panel matching the horse's state exists and shows this horse, places
	/// the camera for it, and shows each arrow only when there is a slot on that side.
	/// </summary>
	private void horseStatusUpdate()
	{
		if (targetHorseindex == -1)
		{
			pushButtonBack();
			return;
		}
		string statusPanelName = string.Empty;
		HorseBase horseBase = horseData[targetHorseindex];
		switch (horseBase.Status.State)
		{
		case 0:
		default:
			statusPanelName = "FarmStatusFarm";
			break;
		case 1:
			statusPanelName = "FarmStatusStable";
			break;
		case 2:
			statusPanelName = "FarmStatusBreeding";
			break;
		}
		// A panel of the wrong type is replaced; the name set below is what this compares against.
		if (panelHorseStatus != null && panelHorseStatus.name.CompareTo(statusPanelName) != 0)
		{
			UnityEngine.Object.Destroy(panelHorseStatus);
			panelHorseStatus = null;
		}
		if (panelHorseStatus == null)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/layers/layerFarm/parts/" + statusPanelName));
			gameObject.transform.parent = panelAnchorBottom.transform;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.name = statusPanelName;
			panelHorseStatus = gameObject;
			// Left and right swipes inside 470 to 830 call the arrow handlers by name, and strokes
			// call strokeCallBackFunc.
			Gesture gesture = gameObject.GetComponent<Gesture>();
			gesture.touchLimmitUp = 470f;
			gesture.touchLimmitBottom = 830f;
			gesture.entryGestureLeft(base.gameObject, "pushStatusArrowL");
			gesture.entryGestureRight(base.gameObject, "pushStatusArrowR");
			Stroke stroke = gameObject.GetComponent<Stroke>();
			stroke.cbTarget = base.gameObject;
			stroke.cbFuncName = "strokeCallBackFunc";
			FarmStatusBase newFarmStatus = panelHorseStatus.GetComponent<FarmStatusBase>();
			newFarmStatus.panelAnchorUp = panelAnchorUp;
			newFarmStatus.panelAnchorBottom = panelAnchorBottom;
			newFarmStatus.panelAnchorCenter = base.gameObject;
			newFarmStatus.setStatus(horseBase);
			newFarmStatus.stableCountNow = stableCountNow;
			newFarmStatus.stableCountMax = stableCountMax;
			// While the tutorial is unfinished, its buttons are turned off when a status panel
			// appears.
			if (tutorial != null && !tutorial.isTutorialFinished())
			{
				tutorial.EnableAllButton(false);
			}
		}
		FarmStatusBase farmStatus = panelHorseStatus.GetComponent<FarmStatusBase>();
		if (farmStatus.horseInfo.Status.Id != horseBase.Status.Id)
		{
			farmStatus.setStatus(horseBase);
		}
		// Farm horses use their status camera pose only while the farm set is shown; race horses
		// use the stall camera only while the stable set is shown, so during a fade the camera is
		// left as it is.
		if (horseBase.Status.State != 1)
		{
			if (place == PLACE.FARM)
			{
				int farmLevelIndex = farmLv - 1;
				int state = horseBase.Status.State;
				Vector3 vector;
				Vector3 v;
				if (state == 2)
				{
					vector = new Vector3(farmMotherStatusCamPos[farmLevelIndex, horseBase.Status.placeIndex, 0], farmMotherStatusCamPos[farmLevelIndex, horseBase.Status.placeIndex, 1], farmMotherStatusCamPos[farmLevelIndex, horseBase.Status.placeIndex, 2]);
					v = new Vector3(farmMotherStatusCamPos[farmLevelIndex, horseBase.Status.placeIndex, 3], farmMotherStatusCamPos[farmLevelIndex, horseBase.Status.placeIndex, 4], farmMotherStatusCamPos[farmLevelIndex, horseBase.Status.placeIndex, 5]);
				}
				else
				{
					vector = new Vector3(farmChildrenStatusCamPos[farmLevelIndex, horseBase.Status.placeIndex, 0], farmChildrenStatusCamPos[farmLevelIndex, horseBase.Status.placeIndex, 1], farmChildrenStatusCamPos[farmLevelIndex, horseBase.Status.placeIndex, 2]);
					v = new Vector3(farmChildrenStatusCamPos[farmLevelIndex, horseBase.Status.placeIndex, 3], farmChildrenStatusCamPos[farmLevelIndex, horseBase.Status.placeIndex, 4], farmChildrenStatusCamPos[farmLevelIndex, horseBase.Status.placeIndex, 5]);
					// The model name comes from the current calendar date, as in
					// recvInformationHorse.
					string horseModelName = UtilityProject.getHorseModelName(horseBase.Status.State, horseBase.Status.Age, SingletonMonoBehaviour<DataManager>.Instance.calender.date);
					if (horseModelName.CompareTo("horseBabyHi") == 0)
					{
						v.x += 5f;
					}
				}
				camera3D.transform.localPosition = vector;
				camera3D.transform.localEulerAngles = v;
				SuperCamera superCamera = camera3D.GetComponent<SuperCamera>();
				superCamera.zoom = 50f;
				superCamera.startZoom = 50f;
				superCamera.endZoom = 50f;
				superCamera.stillCamera();
			}
		}
		else if (place == PLACE.STABLE)
		{
			Vector3 localPosition = new Vector3(0f, 1.4f, stableHorsePosZ[horseBase.Status.placeIndex]);
			camera3D.transform.localPosition = localPosition;
			// Faces the horse from the aisle: yaw 270 gives 90 and yaw 90 gives 270.
			float y = (stableHorseRotY[horseBase.Status.placeIndex] + 180f) % 360f;
			camera3D.transform.localEulerAngles = new Vector3(0f, y, 0f);
			SuperCamera superCamera = camera3D.GetComponent<SuperCamera>();
			superCamera.zoom = 60f;
			superCamera.startZoom = 60f;
			superCamera.endZoom = 60f;
			superCamera.stillCamera();
		}
		GameObject gameObject2 = panelHorseStatus.transform.Find("Sprite (FarmStatusArrowL)").gameObject;
		GameObject gameObject3 = panelHorseStatus.transform.Find("Sprite (FarmStatusArrowR)").gameObject;
		// The left arrow hides on slot 0 and the right arrow on the last slot.
		gameObject2.SetActive(!(targetHorseindex == 0));
		gameObject3.SetActive(!(targetHorseindex == panelCommandHorseCount - 1));
	}

	/// <summary>
	/// Moves the selection one slot left under the same guards as swipes; horseStatusUpdate and the
	/// fade machine react on the next frame.
	/// </summary>
	public void pushStatusArrowL()
	{
		if (!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() && !farmMenu.IsOpenSubMenu && !isTtouchGuard() && targetHorseindex > 0)
		{
			targetHorseindex--;
			commandPanelMoveIndex(targetHorseindex);
		}
	}

	public void pushStatusArrowR()
	{
		if (!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() && !farmMenu.IsOpenSubMenu && !isTtouchGuard() && targetHorseindex < panelCommandHorseCount - 1)
		{
			targetHorseindex++;
			commandPanelMoveIndex(targetHorseindex);
		}
	}

	/// <summary>
	/// On the strip only. From a race horse it walks left to the first non-race horse or to slot 0;
	/// from any other horse it jumps to slot 0. Because race horses come last in slot order, this
	/// jumps from the stable group to the farm group.
	/// </summary>
	public void gestureL()
	{
		if (SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() || farmMenu.IsOpenSubMenu || isTtouchGuard() || statusMode || targetHorseindex < 0)
		{
			return;
		}
		HorseBase horseBase = horseData[targetHorseindex];
		if (horseBase.Status.State == 1)
		{
			for (int num = panelCommandHorseCount - 1; num >= 0; num--)
			{
				if (targetHorseindex > 0)
				{
					targetHorseindex--;
				}
				horseBase = horseData[targetHorseindex];
				if (horseBase.Status.State != 1 || targetHorseindex == 0)
				{
					break;
				}
			}
		}
		else
		{
			targetHorseindex = 0;
		}
		commandPanelMoveIndex(targetHorseindex);
	}

	/// <summary>
	/// The mirror of gestureL: from a farm horse it walks right to the first race horse or the last
	/// slot; from a race horse it jumps to the last slot.
	/// </summary>
	public void gestureR()
	{
		if (SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() || farmMenu.IsOpenSubMenu || isTtouchGuard() || statusMode || targetHorseindex < 0)
		{
			return;
		}
		HorseBase horseBase = horseData[targetHorseindex];
		if (horseBase.Status.State != 1)
		{
			for (int num = 0; num < panelCommandHorseCount - 1; num++)
			{
				if (targetHorseindex < panelCommandHorseCount - 1)
				{
					targetHorseindex++;
				}
				horseBase = horseData[targetHorseindex];
				if (horseBase.Status.State == 1 || targetHorseindex == panelCommandHorseCount - 1)
				{
					break;
				}
			}
		}
		else
		{
			targetHorseindex = panelCommandHorseCount - 1;
		}
		commandPanelMoveIndex(targetHorseindex);
	}

	/// <summary>
	/// Picks the season from the calendar month (3 to 5, 6 to 8, 9 to 11, 12 to 2) and, when it
	/// differs from the last applied season, loads that season's textures onto the farm model's
	/// parts. A month outside 1 to 12 gives -1 and an empty folder.
	/// </summary>
	private void changeSeasonFarmModel()
	{
		string textureRoot = "models/Farm";
		int seasonId = -1;
		string seasonFolder = string.Empty;
		switch (SingletonMonoBehaviour<DataManager>.Instance.calender.month)
		{
		case 3:
		case 4:
		case 5:
			seasonFolder = "/SP";
			seasonId = 0;
			break;
		case 6:
		case 7:
		case 8:
			seasonFolder = "/SM";
			seasonId = 1;
			break;
		case 9:
		case 10:
		case 11:
			seasonFolder = "/AU";
			seasonId = 2;
			break;
		case 12:
		case 1:
		case 2:
			seasonFolder = "/WI";
			seasonId = 3;
			break;
		}
		if (farmSeasonId == seasonId)
		{
			return;
		}
		farmSeasonId = seasonId;
		// These part names must exist in every farm prefab; the three house parts and the mansion
		// are optional and checked for null.
		Transform farmRoot = farmModel.transform.Find("farm");
		Transform flower = farmRoot.Find("flower");
		Transform ground = farmRoot.Find("ground");
		Transform houseS = farmRoot.Find("house_S");
		Transform houseM = farmRoot.Find("house_M");
		Transform houseL = farmRoot.Find("house_L");
		Transform sky = farmRoot.Find("no_static_1");
		Transform mountain = farmRoot.Find("no_static_2");
		Transform tree = farmRoot.Find("no_static_3");
		Transform fence = farmRoot.Find("saku");
		Transform backFence = farmRoot.Find("saku_ura");
		Transform mansion = farmRoot.Find("mansion");
		Texture texture = (Texture)Resources.Load(textureRoot + seasonFolder + "/rt_farm_flower");
		flower.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", texture);
		texture = (Texture)Resources.Load(textureRoot + seasonFolder + "/rt_farm_grass");
		ground.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", texture);
		texture = (Texture)Resources.Load(textureRoot + seasonFolder + "/rt_farm_road");
		ground.GetComponent<Renderer>().materials[1].SetTexture("_MainTex", texture);
		texture = (Texture)Resources.Load(textureRoot + seasonFolder + "/rt_farm_soil");
		ground.GetComponent<Renderer>().materials[2].SetTexture("_MainTex", texture);
		texture = (Texture)Resources.Load(textureRoot + seasonFolder + "/rt_farm_kiwa");
		ground.GetComponent<Renderer>().materials[3].SetTexture("_MainTex", texture);
		if (houseS != null)
		{
			texture = (Texture)Resources.Load(textureRoot + seasonFolder + "/rt_farm_house_S");
			houseS.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", texture);
		}
		if (houseM != null)
		{
			texture = (Texture)Resources.Load(textureRoot + seasonFolder + "/rt_farm_house_M");
			houseM.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", texture);
		}
		if (houseL != null)
		{
			texture = (Texture)Resources.Load(textureRoot + seasonFolder + "/rt_farm_house_L");
			houseL.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", texture);
		}
		// The sky uses a single texture from the Common folder in every season.
		texture = (Texture)Resources.Load(textureRoot + "/Common/rt_farm_sky");
		sky.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", texture);
		texture = (Texture)Resources.Load(textureRoot + seasonFolder + "/rt_farm_mountain01");
		mountain.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", texture);
		texture = (Texture)Resources.Load(textureRoot + seasonFolder + "/rt_farm_tree");
		tree.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", texture);
		texture = (Texture)Resources.Load(textureRoot + seasonFolder + "/rt_farm_tesuri");
		fence.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", texture);
		texture = (Texture)Resources.Load(textureRoot + seasonFolder + "/rt_farm_tesuri");
		backFence.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", texture);
		if (mansion != null)
		{
			string mansionSeasonFolder = seasonFolder;
			// The mansion uses the spring texture in every season except winter.
			if (seasonId != 3)
			{
				mansionSeasonFolder = "/SP";
			}
			texture = (Texture)Resources.Load(textureRoot + mansionSeasonFolder + "/rt_farm_mansion");
			mansion.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", texture);
		}
	}

	/// <summary>
	/// Returns null for a slot outside the current horse count.
	/// </summary>
	public HorseBase.STATUS getHorseStatus(int index)
	{
		if (0 <= index && index < panelCommandHorseCount)
		{
			return horseData[index].Status;
		}
		return null;
	}

	/// <summary>
	/// Linear search over the current horses; returns -1 when the id is absent.
	/// </summary>
	private int getHorseIndex(int horseId)
	{
		for (int i = 0; i < panelCommandHorseCount; i++)
		{
			if (horseData[i].Status.Id == horseId)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// True while the tutorial reports a touch guard or an event is running.
	/// </summary>
	public bool isTtouchGuard()
	{
		bool result = false;
		if (tutorial != null)
		{
			result = tutorial.isTouchGuard();
		}
		if (eventManager.getEventFlag())
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Removes the tutorial object and both references to it, so tutorial checks elsewhere see no
	/// tutorial.
	/// </summary>
	public void destroyTutorial()
	{
		UnityEngine.Object.Destroy(tutorialObj);
		tutorialObj = null;
		tutorial = null;
	}

	/// <summary>
	/// Shows only non-race horses on the farm and only race horses in the stable; a horse still
	/// loading gets the choice applied when its load finishes. With no selection nothing changes.
	/// </summary>
	private void setHorseActive()
	{
		if (targetHorseindex < 0)
		{
			return;
		}
		for (int i = 0; i < horseData.Length; i++)
		{
			if (horseData[i] != null)
			{
				bool flag = false;
				flag = ((place != PLACE.FARM) ? (horseData[i].Status.State == 1) : (!(horseData[i].Status.State == 1)));
				if (!horseData[i].isLoading())
				{
					horseData[i].ActivateModel(flag);
				}
				else
				{
					horseData[i].whetherSwitchActivateHorseObjectAtLoadFinished(true, flag);
				}
			}
		}
	}

	/// <summary>
	/// Replaces any existing farm model with the prefab for farmLv under world, puts it on layer 8,
	/// and resets farmSeasonId so season textures are applied again. Returns the prefab name, also
	/// used as the lightmap name.
	/// </summary>
	private string loadFarmModel()
	{
		if (farmModel != null)
		{
			UnityEngine.Object.Destroy(farmModel);
			farmModel = null;
		}
		string farmModelName = getFarmModelName(farmLv);
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/home/" + farmModelName));
		gameObject.transform.parent = world.transform;
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.name = "farmModel";
		farmModel = gameObject;
		UtilityFunction.setlayer(gameObject, 8);
		farmSeasonId = -1;
		changeSeasonFarmModel();
		return farmModelName;
	}

	/// <summary>
	/// Unlike loadFarmModel, this does not destroy an earlier stable model before creating a new
	/// one.
	/// </summary>
	private void loadStableModel()
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/home/Kyusha"));
		gameObject.transform.parent = world.transform;
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.name = "stableModel";
		UtilityFunction.setlayer(gameObject, 8);
		stableModel = gameObject;
	}

	/// <summary>
	/// In status mode, a stroke counted by the horse on a race horse not yet stroked this turn
	/// lowers Tired by 0.1 (never below 0), marks it stroked so sendNextWeek sends its id, and
	/// refreshes the stable panel.
	/// </summary>
	public void strokeCallBackFunc()
	{
		if (!SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() && !farmMenu.IsOpenSubMenu && !isTtouchGuard() && statusMode)
		{
			HorseBase horseBase = horseData[targetHorseindex];
			bool flag = horseBase.stroke();
			if (flag && !horseBase.Status.strokeFlag && horseBase.Status.State == 1)
			{
				horseBase.Status.Tired -= 0.1f;
				if (horseBase.Status.Tired < 0f)
				{
					horseBase.Status.Tired = 0f;
				}
				horseBase.Status.strokeFlag = true;
				FarmStatusStable stableStatus = panelHorseStatus.GetComponent<FarmStatusStable>();
				stableStatus.setStatus(horseBase);
			}
		}
	}

	/// <summary>
	/// Levels 1 to 4 give FarmS, FarmM, FarmL and FarmG; any other level gives an empty name.
	/// </summary>
	private string getFarmModelName(int farmLevel)
	{
		string result = string.Empty;
		switch (farmLevel)
		{
		case 1:
			result = "FarmS";
			break;
		case 2:
			result = "FarmM";
			break;
		case 3:
			result = "FarmL";
			break;
		case 4:
			result = "FarmG";
			break;
		}
		return result;
	}

	/// <summary>
	/// Asks the server for the overseas race of the current month; the reply goes to
	/// recvGetOverseaRaceInfo.
	/// </summary>
	private void goOverseaRaceMessage()
	{
		HttpConnectionFarmGetOverseaRaceInfo httpConnectionFarmGetOverseaRaceInfo = new HttpConnectionFarmGetOverseaRaceInfo();
		httpConnectionFarmGetOverseaRaceInfo.initSendData(SingletonMonoBehaviour<DataManager>.Instance.calender.month);
		HttpConnection.CallBack cb = recvGetOverseaRaceInfo;
		LayerConnection.ConnectionStart(httpConnectionFarmGetOverseaRaceInfo, cb);
	}

	/// <summary>
	/// A horse id or race id of 0 means there is nothing to offer and only requests a refresh. A
	/// positive horse id selects that horse, opens its status and adds its name to the data; a
	/// negative id keeps the fixed default name. Either way the challenge dialog is shown.
	/// </summary>
	private void recvGetOverseaRaceInfo(HttpConnectionScriptBase script)
	{
		HttpConnectionFarmGetOverseaRaceInfo httpConnectionFarmGetOverseaRaceInfo = (HttpConnectionFarmGetOverseaRaceInfo)script;
		int horseId = int.Parse((string)httpConnectionFarmGetOverseaRaceInfo.overseaRaceInfo["horse_id"]);
		int raceId = int.Parse((string)httpConnectionFarmGetOverseaRaceInfo.overseaRaceInfo["race_id"]);
		if (horseId == 0 || raceId == 0)
		{
			setSendNextWeekFlag();
			return;
		}
		Debug.Log(httpConnectionFarmGetOverseaRaceInfo.overseaRaceInfo["race_id"] + "," + httpConnectionFarmGetOverseaRaceInfo.overseaRaceInfo["race_count"] + "," + horseId);
		string horseName = "この馬";
		if (horseId > 0)
		{
			int previousIndex = targetHorseindex;
			targetHorseindex = getHorseIndex(horseId);
			if (previousIndex != targetHorseindex)
			{
				commandPanelMoveIndex(targetHorseindex);
			}
			changeStatusMode(true);
			horseName = horseData[targetHorseindex].Status.Name;
			httpConnectionFarmGetOverseaRaceInfo.overseaRaceInfo.Add("horse_name", horseName);
			Debug.Log(horseName);
		}
		GameObject gameObject = new GameObject("DialogOverseaChallenge");
		DialogOverseaChallenge dialogOverseaChallenge = gameObject.AddComponent<DialogOverseaChallenge>();
		dialogOverseaChallenge.Show(panelAnchorUp, httpConnectionFarmGetOverseaRaceInfo.overseaRaceInfo);
	}

	/// <summary>
	/// Locks farm/stable switching while the race-win comment shows; raceWinCommentEnd releases it.
	/// </summary>
	private void raceWinCommentStart()
	{
		modelChangeLock = true;
	}

	private void raceWinCommentEnd()
	{
		modelChangeLock = false;
	}

	/// <summary>
	/// Collects actions left undone this month and builds a confirmation message from them. Slots
	/// are checked as broodmares, then farm horses, then race horses, and io_horseIndex ends on the
	/// last horse found. The selected race horse is checked last, so it wins when it has an action.
	/// </summary>
	public bool hasThisMonthActions(ref int io_horseIndex, ref string io_message)
	{
		if (targetHorseindex < 0)
		{
			return false;
		}
		HorseBase.STATE[] array = new HorseBase.STATE[3]
		{
			HorseBase.STATE.BROODMARE,
			HorseBase.STATE.BEFORE,
			HorseBase.STATE.RACEHORSE
		};
		ArrayList arrayList = new ArrayList();
		// Training and race checks apply only when these saved flags are 0; both default to 1,
		// which skips them.
		int monthTrainingFlag = PreviewLabs.PlayerPrefs.GetInt("ADVANCES_MONTH_FLAG_TRAINING", 1);
		int monthRaceFlag = PreviewLabs.PlayerPrefs.GetInt("ADVANCES_MONTH_FLAG_RACE", 1);
		foreach (HorseBase.STATE i_checkState in array)
		{
			for (int j = 0; j < horseData.Length; j++)
			{
				if (j == targetHorseindex && i_checkState == HorseBase.STATE.RACEHORSE)
				{
					continue;
				}
				if (hasHorseAction(i_checkState, j, ref arrayList, monthTrainingFlag, monthRaceFlag))
				{
					io_horseIndex = j;
				}
			}
		}
		if (hasHorseAction(HorseBase.STATE.RACEHORSE, targetHorseindex, ref arrayList, monthTrainingFlag, monthRaceFlag))
		{
			io_horseIndex = targetHorseindex;
		}
		if (arrayList.Count > 0)
		{
			// Labels are joined with a separator in the order the actions were first found, and a
			// fixed question is appended.
			for (int k = 0; k < arrayList.Count - 1; k++)
			{
				io_message = io_message + monthActionTable[(MONTH_ACTION)arrayList[k]] + "、";
			}
			io_message += monthActionTable[(MONTH_ACTION)arrayList[arrayList.Count - 1]];
			io_message += "\nを終えていない馬がいます。\n本当に月を進めてもよろしいですか？";
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds each undone action at most once to i_actions and returns true when this horse has any;
	/// slots that are empty or in another state return false.
	/// </summary>
	private bool hasHorseAction(HorseBase.STATE i_checkState, int i_horseIndex, ref ArrayList i_actions, int i_monthTrainingFlag, int i_monthRaceFlag)
	{
		if (horseData[i_horseIndex] == null || horseData[i_horseIndex].Status.State != (int)i_checkState)
		{
			return false;
		}
		HorseBase.STATUS status = horseData[i_horseIndex].Status;
		bool result = false;
		// A race horse still resting (restCount > 0) adds nothing.
		if (status.State == 1 && status.restCount <= 0)
		{
			if (i_monthTrainingFlag == 0 && status.TrainingFlag == 0)
			{
				if (!i_actions.Contains(MONTH_ACTION.TRAINING))
				{
					i_actions.Add(MONTH_ACTION.TRAINING);
				}
				result = true;
			}
			if (i_monthRaceFlag == 0 && status.RaceJoinFlag == 0)
			{
				if (!i_actions.Contains(MONTH_ACTION.MIN))
				{
					i_actions.Add(MONTH_ACTION.MIN);
				}
				result = true;
			}
		}
		if (status.State == 2)
		{
			if (horseData[i_horseIndex].checkBreedingMonth())
			{
				if (!i_actions.Contains(MONTH_ACTION.BLEEDING))
				{
					i_actions.Add(MONTH_ACTION.BLEEDING);
				}
				result = true;
			}
		}
		else if (status.State == 0 && status.Age >= UtilityFunction.getDateToAge(status.stableDate))
		{
			if (!i_actions.Contains(MONTH_ACTION.STABLING))
			{
				i_actions.Add(MONTH_ACTION.STABLING);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Sends an update request without a callback and shows an OK/NG warning dialog; OK opens the
	/// backup page through onCallbackShowZaltevikIdTranslateEntryPopupResult.
	/// </summary>
	public void showZaltevikIdTranslateEntryDialog()
	{
		HttpConnectionFarmUpdateShowPopupAt httpConnectionFarmUpdateShowPopupAt = new HttpConnectionFarmUpdateShowPopupAt();
		httpConnectionFarmUpdateShowPopupAt.initSendData();
		LayerConnection.ConnectionStart(httpConnectionFarmUpdateShowPopupAt);
		Dialog.start(base.gameObject, -180f, Dialog.STYLE.OK_NG, "[ff0000]!ご注意!\n[000000]このゲームデータは、\nまだ引き継ぎ登録がされていません。\n引き継ぎ登録についての\n詳細ページを開きますか？", "onCallbackShowZaltevikIdTranslateEntryPopupResult");
	}

	private void onCallbackShowZaltevikIdTranslateEntryPopupResult(Dialog.BUTTON i_result)
	{
		if (i_result == Dialog.BUTTON.OK)
		{
			SoundManager.playSe(SoundManager.SE.OK);
			SingletonMonoBehaviour<DataManager>.Instance.zaltevikIdBridge.openBackupHome(false);
		}
	}

	/// <summary>
	/// Like the back button in status mode, but it never offers to return to the title.
	/// </summary>
	public void SwitchToHome()
	{
		if (statusMode)
		{
			changeStatusMode(false);
			sendNextWeek();
		}
	}

	private void OnUpdatedChatMessageUnreadCountEvent(int i_unreadCount)
	{
		farmMenu.Footer.ApplyChatBadge(i_unreadCount);
	}

	/// <summary>
	/// Gives the dress-up director the new place together with the world object and selected horse
	/// for that place.
	/// </summary>
	private void SwitchDressUpPlace(FarmDressUpDirector.PlaceType i_placeType)
	{
		dressUpDirector.SwitchPlace(i_placeType, MakeDressUpExternal(i_placeType));
	}

	/// <summary>
	/// The target horse is null when nothing valid is selected; place types other than Farm and
	/// Stables get no external data.
	/// </summary>
	private FarmDressUpEffectBase.External MakeDressUpExternal(FarmDressUpDirector.PlaceType i_placeType)
	{
		bool hasTarget = targetHorseindex >= 0 && targetHorseindex < horseData.Length;
		HorseBase targetHorse = ((!hasTarget) ? null : horseData[targetHorseindex]);
		switch (i_placeType)
		{
		case FarmDressUpDirector.PlaceType.Farm:
		{
			FarmDressUpEffectBase.FarmPlaceExternal farmPlaceExternal = new FarmDressUpEffectBase.FarmPlaceExternal();
			farmPlaceExternal.worldObject = world;
			farmPlaceExternal.targetHorse = targetHorse;
			return farmPlaceExternal;
		}
		case FarmDressUpDirector.PlaceType.Stables:
		{
			FarmDressUpEffectBase.StablesPlaceExternal stablesPlaceExternal = new FarmDressUpEffectBase.StablesPlaceExternal();
			stablesPlaceExternal.worldObject = world;
			stablesPlaceExternal.targetHorse = targetHorse;
			return stablesPlaceExternal;
		}
		default:
			return null;
		}
	}
}
