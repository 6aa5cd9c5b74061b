/*
 * Flashes the horse's body colour: Update adds up frame time and, once more than 0.1 seconds have
 * passed, picks a random colour and writes it through glowChildColour.
 */
using UnityEngine;

public class FlashingHorse : MonoBehaviour {
	
	private float time;

	private Color[] colorArr = {
		new Color(0.3f, 0, 1),
		Color.blue,
		Color.green,
		Color.red,
		Color.yellow, 
		Color.magenta
	};
	
	public Color glowChildColour
	{
		set
		{
			// If the child or its renderer is missing, setting the colour does nothing.
			var horse = gameObject.transform.Find("HorseSkeleton2/Reference");
			
			if (horse != null)
			{
				var mesh = horse.GetComponent<SkinnedMeshRenderer>();
				if(mesh != null) {
					mesh.material.color = value;
				} 
			}
		}
	}
	
	void Update ()
	{
		time += Time.deltaTime;
		
		if (time > 0.1f) {
			time = 0;
			int number = (int)Mathf.Floor(Random.value * colorArr.Length);
			glowChildColour = colorArr[number];
		}
	}
}
