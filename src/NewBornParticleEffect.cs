/*
 * Colours the birth sparkle effect from a rank value. Setting colour swaps the star texture on
 * every listed particle system or hides them for low values. At the top value it turns on random
 * cycling, which Update drives by assigning a new colour every tenth of a second.
 */
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0649

public class NewBornParticleEffect : MonoBehaviour
{
public	GameObject[] particles;

	bool allowRandom;
	float time;

	#region colours
	/// <summary>
	/// Thresholds are inclusive upper bounds checked in order: up to 11 hides the particles, 12–21
	/// is blue, 22–31 green, 32–42 red and 43–51 yellow. 52 cycles, and anything above 52
	/// deactivates the whole effect. Example: 35 fails the blue and green checks and gets starRed.
	/// </summary>
	private int _colour = COLOUR_NONE;
	public int colour
	{
		get
		{
			return _colour;
		}

		set
		{
			_colour = value;
			// Entries without a ParticleSystem are skipped. Each one is switched on first, so a
			// later value that doesn't hide them brings hidden particles back.
			for (var i = 0; i < particles.Length; i++)
			{
				var particle = particles[i].GetComponent<ParticleSystem>();

				if (particle != null)
				{
					var textureName = string.Empty;

					particle.gameObject.SetActive(true);

					if (value <= COLOUR_NONE)
					{
						allowRandom = false;
						particle.gameObject.SetActive(false);
					}
					else if (value <= COLOUR_BLUE)
					{
						textureName = "starBlue";
					}
					else if (value <= COLOUR_GREEN)
					{
						textureName = "starGreen";
					}
					else if (value <= COLOUR_RED)
					{
						textureName = "starRed";
					}
					else if (value <= COLOUR_YELLOW)
					{
						textureName = "starYellow";
					}
					else if (value <= COLOUR_MULTI)
					{
						// No texture is loaded for this value; Update supplies the colours.
						allowRandom = true;
					}
					else
					{
						allowRandom = false;
						this.transform.gameObject.SetActive(false);
					}

					if (textureName.Length > 0)
					{
						var texture = Resources.Load("prefabs/effects/newborn/" + textureName) as Texture;
						particle.GetComponent<Renderer>().material.SetTexture("_MainTex", texture);
					}
				}
			}
		}
	}

	private const int COLOUR_NONE = 11;
	private const int COLOUR_BLUE = 21;
	private const int COLOUR_GREEN = 31;
	private const int COLOUR_RED = 42;
	private const int COLOUR_YELLOW = 51;
	private const int COLOUR_MULTI = 52;
	#endregion
	
	// Update is called once per frame
	void Update ()
	{
		if (allowRandom)
		{
			time += Time.deltaTime;

			if (time >= 0.1)
			{
				time = 0;

				int[] colourCount = new int[] {
					COLOUR_BLUE,
					COLOUR_GREEN,
					COLOUR_RED,
					COLOUR_YELLOW,
				};

				// The four single colours leave allowRandom untouched, so assigning one keeps the
				// cycle going.
				var value = (int)(Mathf.Floor(UnityEngine.Random.value * colourCount.Length));

				colour = colourCount[value];
			}
		}
	}
}
