/*
 * Watches this object's position against a per-track finish-line point and, once it enters a thin
 * box around that point, spawns a placement effect under a supplied parent. Initialize must run
 * first, because it creates the finishLine marker that the hit test in Update needs. Update then
 * counts frames before driving the effect's scale from a GachaTween. When timed is set, Update
 * starts a fade-out once its clock passes eight seconds. When the fade value reaches zero it
 * raises DEATH_EVENT and removes this component, and OnDestroy then destroys the effect.
 */
using UnityEngine;
using System.Collections;

public class RaceFinishLineTracker : MonoBehaviour
{
	/// <summary>
	/// Frames Update waits after the effect appears before enabling the tween; copying the tween
	/// value into the scale starts earlier, after 5 frames.
	/// </summary>
	private const int EFFECT_ENABLED_BUFFER = 15;
	private const float AREA_RADIUS = 0.5f;
	/// <summary>
	/// Half-width of the hit box along x, while AREA_RADIUS is its half-depth along z.
	/// </summary>
	private const float AREA_LENGTH = 10;

	private bool _timed;
	private bool startTween;

	private int buffer;

	private GameObject finishLine;
	private GameObject rankEffect;

	public event System.Action DEATH_EVENT;

	private GachaTween tweener;
	private Transform effectParent;
	private Texture effectPlacementTexture;
	private bool endEffect;
	private bool timedDeath;
	/// <summary>
	/// Seconds accumulated by Update since this component began updating, not since the effect
	/// appeared; the timed fade compares it against 8.
	/// </summary>
	private float time;

	public void Initialize(RaceManager i_raceManager, Transform i_effectParent, Texture i_effectPlacementTexture)
	{
		// Keys are a track name followed by a terrain suffix, and several night variants reuse
		// their day track's point.
		Hashtable raceLines = new Hashtable();
		raceLines["Sapporo0"] = new Vector3(-140.0f, 0.0f, 204.0f);
		raceLines["Sapporo1"] = new Vector3(-114.5f, 0.0f, 204.0f);
		raceLines["Nakayama0"] = new Vector3(-140.8f, 0.0f, 81.7f);
		raceLines["Nakayama1"] = new Vector3(-106.8f, 0.0f, 81.7f);
		raceLines["Hanshin0"] = new Vector3(-102.8f, 0.0f, 282.9f);
		raceLines["Hanshin1"] = new Vector3(-75.9f, 0.0f, 280.7f);
		raceLines["Hakodate0"] = new Vector3(-101.5f, 0.0f, 235.2f);
		raceLines["Hakodate1"] = new Vector3(-75.1f, 0.0f, 235.2f);
		raceLines["Tokyo0"] = new Vector3(-138.1f, 0.0f, -197.0f);
		raceLines["Tokyo1"] = new Vector3(-112.0f, 0.0f, -193.0f);
		raceLines["Kokura0"] = new Vector3(-127.7f, 0.0f, 176.9f);
		raceLines["Kokura1"] = new Vector3(-103.8f, 0.0f, 173.9f);
		raceLines["Fukushima0"] = new Vector3(-115.4f, 0.0f, 185);
		raceLines["Fukushima1"] = new Vector3(-91.5f, 0.0f, 182.3f);
		raceLines["Chukyo0"] = new Vector3(-140.7f, 0.0f, -204.4f);
		raceLines["Chukyo1"] = new Vector3(-114.3f, 0.0f, -202.1f);
		raceLines["Niigata0"] = new Vector3(-128.5f, 0.0f, -153.9f);
		raceLines["Niigata1"] = new Vector3(-103.9f, 0.0f, -153.9f);
		raceLines["Kyoto0"] = new Vector3(-102.9f, 0.0f, 206.6f);
		raceLines["Kyoto1"] = new Vector3(-75.7f, 0.0f, 202.2f);

		raceLines["Meydan0"] = new Vector3(-165.9f, 0.0f, -54.3f);
		raceLines["Meydan1"] = new Vector3(-132.6f, 0.0f, -54.3f);
		raceLines["Meydan2"] = new Vector3(-132.6f, 0.0f, -54.3f);
		
		raceLines["Longchamp0"] = new Vector3(-62.17f, 0.0f, 269.8f);

		raceLines["Funabashi1"] = new Vector3(-112.2f, 0.0f, -116.8f);

		raceLines["Kawasaki1"] = new Vector3(-43.5f, 0.0f, -87.35f);
		raceLines["KawasakiNight1"] = new Vector3(-43.5f, 0.0f, -87.35f);

		raceLines["Morioka1"] = new Vector3(-136.0f, 0.0f, 158.3f);
		
		raceLines["Oi1"] = new Vector3(-95.8f, 0.0f, 118.0f);

		raceLines["OiNight1"] = new Vector3(-95.8f, 0.0f, 118.0f);

		raceLines["Urawa1"] = new Vector3(-115.9f, 0.0f, -78.3f);

		raceLines["Seoul0"] = new Vector3(-90.80f, 0.0f, -170.8f);
		raceLines["Seoul1"] = new Vector3(-121.8f, 0.0f, -172.03f);

		raceLines["Pusan1"] = new Vector3(-159.5f, 0.0f, -202.1f);

		raceLines["Jeju1"] = new Vector3(-100, 0.0f, 107.0f);

		raceLines["SeoulNight0"] = new Vector3(-90.80f, 0.0f, -170.8f);	
		raceLines["SeoulNight1"] = new Vector3(-121.8f, 0.0f, -172.03f);
		
		raceLines["PusanNight1"] = new Vector3(-159.5f, 0.0f, -202.1f);
		
		raceLines["JejuNight1"] = new Vector3(-100, 0.0f, 107.0f);
		
		raceLines["Santaanita0"] = new Vector3(-155.6f, 0.0f, -109.5f);
		raceLines["Santaanita1"] = new Vector3(-181.0f, 0.0f, -109.5f);

		raceLines["Shatin0"] = new Vector3(-121.99f, 0.0f, 224.42f);
		
		raceLines["Ascot0"] = new Vector3(-90.8f, 0.0f, 427.75f);
		
		raceLines["Monbetsu1"] = new Vector3(-96.0f, 0.0f, 157.1f);
		raceLines["MonbetsuNight1"] = new Vector3(-96.0f, 0.0f, 157.1f);
		
		raceLines["Epsom0"] = new Vector3(-134.0f, 3.8f, -176.38f);
		raceLines["GulfstreamPark0"] = new Vector3(-55.45f, 0.0f, -48.27f);
		raceLines["GulfstreamPark1"] = new Vector3(-26.39f, 0.0f, -48.27f);
		
		finishLine = new GameObject();
		finishLine.name = "finishLine";
		// The key joins the manager's track and terrain, so track Tokyo with terrain 1 reads
		// "Tokyo1". A key not in the table yields null, and unboxing that null to Vector3 throws.
		finishLine.transform.position = (Vector3)raceLines[i_raceManager.track + string.Empty + i_raceManager.terrain];
		effectParent = i_effectParent;
		effectPlacementTexture = i_effectPlacementTexture;
	}

	void Update()
	{
		time += Time.deltaTime;
		if (rankEffect != null)
		{
			// buffer counts only while an effect exists, so at one increment per frame the scale
			// drive starts on frame 6 and the tween is enabled on frame 16.
			buffer++;
			if (buffer > 5)
			{
				startTween = true;
			}
			if (buffer > EFFECT_ENABLED_BUFFER)
			{
				tweener.enabled = true;
			}
		}

		if (tweener != null && rankEffect != null && startTween)
		{
			if (!tweener.ended)
			{
				rankEffect.transform.localScale = new Vector3(tweener.value, tweener.value, 1);
			}
			else if (tweener.ended && timedDeath)
			{
				// Reached only after the grow tween has ended; clearing timedDeath makes the fade
				// start once.
				if (time > 8.0f)
				{
					fadeOutAndDie();
					timedDeath = false;
				}
			}
		}

		// Fade phase: fadeOutAndDie restarted the tween toward 0, and its value now drives the
		// placement sprite's alpha.
		if (endEffect && !tweener.ended)
		{
			if (rankEffect != null)
			{
				Transform newObject = rankEffect.transform.Find("placement");
				if (newObject != null)
					newObject.transform.GetComponent<UISprite>().alpha = tweener.value;
			}
			else
			{
				// Destroy(this) removes only this component, not its game object.
				Destroy(this);
			}
			// Listeners get DEATH_EVENT before the component is destroyed.
			if (tweener.value <= 0)
			{
				if (DEATH_EVENT != null)
				{
					DEATH_EVENT();
				}
				Destroy(this);
			}
		}

		// Destroying the marker makes finishLine compare equal to null from the next frame, so
		// later hit tests fail and the effect is added once.
		if (hitTestRectangle())
		{
			Destroy(GameObject.Find("finishLine"));
			addRankEffect();
		}

	}

	private void OnDestroy()
	{
		Destroy(rankEffect);
	}

	private void addRankEffect()
	{
		// The effect starts at 0.01 scale and stays there until Update begins copying the tween
		// value into it.
		rankEffect = Instantiate(Resources.Load("prefabs/race/raceSceneObjects/raceFinishLineEffect")) as GameObject;
		if (rankEffect != null)
		{
			rankEffect.transform.parent = effectParent;
			rankEffect.transform.localScale = new Vector3(0.01f, 0.01f, 1);
			Transform newObject = rankEffect.transform.Find("placement");
			if (newObject != null)
			{
				newObject.localScale = new Vector3(283, 184, 1);
				tweener = rankEffect.AddComponent<GachaTween>();
				// The tween is created disabled, and Update enables it only after
				// EFFECT_ENABLED_BUFFER frames.
				tweener.tween(50, 0.01f, 1f, 2);
				tweener.enabled = false;
							
				UISprite obj = newObject.transform.GetComponent<UISprite>();
				// The texture goes on the atlas's sprite material, so it applies wherever that
				// material is drawn, not only to this sprite.
				obj.atlas.spriteMaterial.SetTexture("_MainTex", effectPlacementTexture);
				
			}
		}
	}

	public void fadeOutAndDie()
	{
		// If no effect was spawned there is no tweener, so this does nothing and endEffect stays
		// false.
		if (tweener != null)
		{
			tweener.tween(100, 1f, 0f, 1);
			endEffect = true;
		}
	}

	public bool timed
	{
		get
		{
			return _timed;
		}

		// Setting true arms the timed fade, and setting false later does not disarm it.
		set
		{
			_timed = value;
			if (value)
			{
				timedDeath = true;
			}
		}
	}

	private bool hitTestCircle()
	{
		if (finishLine == null)
			return false;
		else
		{
			if (Vector3.Distance(gameObject.transform.position, finishLine.transform.position) < AREA_RADIUS)
				return true;
			else
				return false;
		}
	}

	private bool hitTestRectangle()
	{
		if (finishLine == null)
			return false;
		else
		{
			Vector3 trackedPosition = gameObject.transform.position;
			Vector3 finishLinePosition = finishLine.transform.position;
			// For example, a line at (-140, 0, 204) accepts x strictly between -150 and -130 and z
			// strictly between 203.5 and 204.5; y is ignored.
			float minX = finishLinePosition.x - AREA_LENGTH;
			float maxX = finishLinePosition.x + AREA_LENGTH;
			float minZ = finishLinePosition.z - AREA_RADIUS;
			float maxZ = finishLinePosition.z + AREA_RADIUS;

			if (minX < trackedPosition.x && trackedPosition.x < maxX &&
				minZ < trackedPosition.z && trackedPosition.z < maxZ)
			{
				return true;
			}
			else
				return false;
		}
	}
}
