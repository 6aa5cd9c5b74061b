using UnityEngine;

/// <summary>
/// Shows only the first `_displayable` training slots and keeps the picker's segment count equal to
/// that number.
/// </summary>
public class TrainingSlotWatcher : MonoBehaviour
{
	private int display;
	private Transform[] children;
	private Transform scrollObject;
	private UIPickerVertical slotScript;

	public int _displayable = 2;

	const int SLOT_GRASS = 0;
	const int SLOT_DIRT = 1;
	const int SLOT_WOOD = 2;
	const int SLOT_SLOPE = 3;
	const int SLOT_GATE = 4;
	const int SLOT_POOL = 5;

	//Accessor method
	public int displayable
	{
		//accessor returns the value of a private field
		get{ return _displayable; }

		//accessor to validate and assign a value to a private field
		set{ 
			_displayable = value;
		}
	}

	private void Awake()
	{
		slotScript = gameObject.GetComponent<UIPickerVertical>();
		scrollObject = gameObject.transform.Find("ScrollObject");
		getSlotChildren();
	}

	// Update is called once per frame
	private void Update ()
	{
		// `display` starts at 0, so the first frame always applies visibility even when
		// `_displayable` is unchanged.
		if (_displayable != display)
		{
			updateVisible();
			display = _displayable;
			slotScript.segments = _displayable;
		}
	}

	private void getSlotChildren()
	{
		int childCount = scrollObject.transform.childCount;
		// The array is sized by child count but filled by name, so ScrollObject needs at least six
		// children and any extra entries stay null.
		children = new Transform[childCount];// get the slot children:
		
		children[SLOT_GRASS] = scrollObject.transform.Find("Sprite02 (training-slot-grass)");
		children[SLOT_DIRT] = scrollObject.transform.Find("Sprite01 (training-slot-dirt)");
		children[SLOT_WOOD] = scrollObject.transform.Find("Sprite03 (training-slot-wood)");
		children[SLOT_SLOPE] = scrollObject.transform.Find("Sprite04 (training-slot-slope)");
		children[SLOT_GATE] = scrollObject.transform.Find("Sprite05 (training-slot-gate)");
		children[SLOT_POOL] = scrollObject.transform.Find("Sprite06 (training-slot-pool)");
	}

	/// <summary>
	/// Index order follows the SLOT_ constants, not the sprite names, so grass (Sprite02) is index
	/// 0 and shows before dirt.
	/// </summary>
	private void updateVisible(){
		for (int i = 0; i < children.Length; i++)//looping throught he slots and disable them if they aren't needed
		{
			if (children[i] == null)
			{
				continue;
			}
			if (i < _displayable)
			{
				children[i].gameObject.SetActive(true);
			}
			else
			{
				children[i].gameObject.SetActive(false);
			}
		}
	}
}
