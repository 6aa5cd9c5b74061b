// Stand-in for the iTween tweening library (outside code, not in the repository): ValueTo and RotateAdd as a component that eases its value over the frames and calls back with SendMessage.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Hashtable args;
	private bool isRotate;
	private float time = 1f;
	private float elapsed;
	private string easeType = "easeoutexpo";
	private bool isLocal;
	private float fromValue;
	private float toValue;
	private Vector3 fromRotation;
	private Vector3 toRotation;

	// Keys and values in pairs, keys lower-cased as iTween reads them.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		}
		return table;
	}

	// from/to (floats), time, easetype, onupdate (gets the value), oncomplete.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween.Launch(target, args, false);
	}

	// z in degrees added to the angle (x and y keep theirs), islocal, time, easetype, oncomplete.
	public static void RotateAdd(GameObject target, Hashtable args)
	{
		iTween.Launch(target, args, true);
	}

	private static void Launch(GameObject target, Hashtable args, bool isRotate)
	{
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry entry in args)
		{
			clean[((string)entry.Key).ToLowerInvariant()] = entry.Value;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.args = clean;
		tween.isRotate = isRotate;
	}

	private void Start()
	{
		if (this.args.Contains("time"))
		{
			this.time = System.Convert.ToSingle(this.args["time"]);
		}
		if (this.args.Contains("easetype"))
		{
			this.easeType = ((string)this.args["easetype"]).ToLowerInvariant();
		}
		if (this.isRotate)
		{
			this.isLocal = this.args.Contains("islocal") && (bool)this.args["islocal"];
			this.fromRotation = this.isLocal ? this.transform.localEulerAngles : this.transform.eulerAngles;
			this.toRotation = this.fromRotation;
			if (this.args.Contains("z"))
			{
				this.toRotation.z += System.Convert.ToSingle(this.args["z"]);
			}
		}
		else
		{
			this.fromValue = System.Convert.ToSingle(this.args["from"]);
			this.toValue = System.Convert.ToSingle(this.args["to"]);
		}
	}

	private void Update()
	{
		this.elapsed += Time.deltaTime;
		float percentage = this.time > 0f ? Mathf.Clamp01(this.elapsed / this.time) : 1f;
		float rate = this.Ease(percentage);
		if (this.isRotate)
		{
			// The amount goes the whole way, turns included.
			Vector3 rotation = this.fromRotation + (this.toRotation - this.fromRotation) * rate;
			if (this.isLocal)
			{
				this.transform.localEulerAngles = rotation;
			}
			else
			{
				this.transform.eulerAngles = rotation;
			}
		}
		else
		{
			this.Callback("onupdate", this.fromValue + (this.toValue - this.fromValue) * rate);
		}
		if (percentage >= 1f)
		{
			this.Callback("oncomplete", null);
			Object.Destroy(this);
		}
	}

	// The method named by args[key] on args[key + "target"] (this object when not given).
	private void Callback(string key, object value)
	{
		if (!this.args.Contains(key))
		{
			return;
		}
		GameObject target = this.args.Contains(key + "target") ? (GameObject)this.args[key + "target"] : this.gameObject;
		target.SendMessage((string)this.args[key], value, SendMessageOptions.DontRequireReceiver);
	}

	// The eased share (0 to 1) of the way at the given share of the time, for the curves the game names.
	private float Ease(float p)
	{
		switch (this.easeType)
		{
		case "easeoutquad":
			return p * (2f - p);
		case "easeinoutquad":
			return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
		case "easeincubic":
			return p * p * p;
		case "easeoutcubic":
			return 1f - (1f - p) * (1f - p) * (1f - p);
		case "easeoutquart":
			return 1f - (1f - p) * (1f - p) * (1f - p) * (1f - p);
		case "easeoutsine":
			return Mathf.Sin(p * Mathf.PI / 2f);
		case "easeincirc":
			return 1f - Mathf.Sqrt(1f - p * p);
		case "easeoutcirc":
			return Mathf.Sqrt(1f - (1f - p) * (1f - p));
		case "easeinoutcirc":
			return p < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * p * p)) / 2f : (1f + Mathf.Sqrt(1f - (2f - 2f * p) * (2f - 2f * p))) / 2f;
		default:
			// easeOutExpo, iTween's default.
			return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
		}
	}
}
