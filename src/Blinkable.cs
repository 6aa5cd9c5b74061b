/*
 * Toggles all children on or off each time the frame counter passes BLINK_SPEED, so each phase
 * lasts 21 frames.
 */
using UnityEngine;

public class Blinkable : MonoBehaviour
{
	public int count;

	const int BLINK_SPEED = 20;

	private bool displayable = true;

	void Update ()
	{
		count ++;

		if( count > BLINK_SPEED )
		{
			count = 0;

			displayable = !displayable;

			foreach( Transform t in transform )
			{
				t.gameObject.SetActive(displayable);
			}
		}
	}
}
