/*
 * Bobs a sprite arrow up and down around the local position it had on Awake, at a speed set by
 * arrowType, and swaps its sprite through the texture property. Type 0 hides the object, and
 * isEnabled false freezes it in place.
 */
using UnityEngine;

public class TrainingArrowEffect : MonoBehaviour
{
	//--------------------------------------bounds-----------------------------------------
	private const float INCR_SPEED_ONE = .5f;
	private const float INCR_SPEED_TWO = 2f;
	private const float INCR_SPEED_THREE = 3f;
	private const float INCR_LIMIT = 5f;
	
	public const int ARROW_TYPE_NONE = 0;
	public const int ARROW_TYPE_SMALL = 1;
	public const int ARROW_TYPE_MEDIUM = 2;
	public const int ARROW_TYPE_LARGE = 3;

	// sprite types:
	public const int ARROW_NONE = 0;
	/// <summary>
	/// Sprite numbers that the texture setter appends to the name TrainingSelectArrow.
	/// </summary>
	public const int ARROW_SMALL_UP = 1;
	public const int ARROW_MEDIUM_UP = 2;
	public const int ARROW_LARGE_UP = 3;
	public const int ARROW_SMALL_DOWN = 4;
	public const int ARROW_MEDIUM_DOWN = 5;
	public const int ARROW_LARGE_DOWN = 6;
	public const int ARROW_BAD_SMALL_UP = 7;
	public const int ARROW_BAD_MEDIUM_UP = 8;
	public const int ARROW_BAD_LARGE_UP = 9;
	public const int ARROW_BAD_SMALL_DOWN = 10;
	public const int ARROW_BAD_MEDIUM_DOWN = 11;
	public const int ARROW_BAD_LARGE_DOWN = 12;
	//--------------------------------------bounds-----------------------------------------
	public bool isEnabled = true;
	public float y;// this is control by the carropular which is why it has to be public
	public int _texture;
	public int arrowType = ARROW_TYPE_SMALL;
	public Vector3 originalPosition = Vector3.one;
	
	/// <summary>
	/// 0 moves the arrow down and 1 moves it up.
	/// </summary>
	private int phase;
	
	public int texture{
		//accessor returns the value of a private field
		get{ return _texture; }
		
		//accessor to validate and assign a value to a private field
		set{ 
			_texture = value;
			
			// Any nonzero value picks a sprite and shows the object, while 0 hides it.
			if (value != ARROW_NONE)
			{
				NGUISupport.changeSpriteImage(gameObject, "TrainingSelectArrow" + value);
				gameObject.SetActive(true);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}

	private void Awake()
	{
		originalPosition = gameObject.transform.localPosition;
	}
	
	void Update ()
	{
		if (arrowType == ARROW_TYPE_NONE)
		{
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
			return;
		}
		
		if (!isEnabled)
		{
			return;
		}

		if (phase == 0)
		{
			// Step per frame is 0.5 for small, 2 for medium and 3 for large arrows; any other type
			// leaves y unchanged.
			switch (arrowType) {
				case ARROW_TYPE_SMALL:
					y -= INCR_SPEED_ONE;
					break;
				case ARROW_TYPE_MEDIUM:
					y -= INCR_SPEED_TWO;
					break;
				case ARROW_TYPE_LARGE:
					y -= INCR_SPEED_THREE;
					break;
			}

			// y only turns after it crosses the limit, so the swing overshoots by up to one step:
			// a large arrow goes 0, -3, -6 and then climbs -3, 0, 3, 6.
			if (y < -INCR_LIMIT)
			{
				phase = 1;
			}
		}
		else if (phase == 1)
		{
			switch (arrowType) {
				case ARROW_TYPE_SMALL:
					y += INCR_SPEED_ONE;
					break;
				case ARROW_TYPE_MEDIUM:
					y += INCR_SPEED_TWO;
					break;
				case ARROW_TYPE_LARGE:
					y += INCR_SPEED_THREE;
					break;
			}

			if (y > INCR_LIMIT)
			{
				phase = 0;
			}
		}

		gameObject.transform.localPosition = new Vector3 (originalPosition.x, originalPosition.y + y, originalPosition.z);
	}
}
