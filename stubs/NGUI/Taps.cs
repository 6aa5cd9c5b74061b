// Stand-in for the touch screen (the device is not rebuilt): taps read a line each from a text (standard input for the player), delivered
// by UICamera in order, each once its object has been in the scene and active for a third of a second (the time a user takes to see it
// and tap; so are taps paced), and logged as "Tap: <line>":
//   Path/Of/Object          a tap on the object (OnSelect, OnPress, OnClick, as NGUI delivers it);
//   Path/Of/Object Method   the message a button that only the asset wires would send that object (SendMessage, the object as its value);
//   Path/Of/Input=text      the text typed into that UIInput and submitted (Enter);
//   Path/Of/Slider=0.5      that UISlider's thumb dragged to the value (0 to 1);
//   Path/Of/Object>0,80     a finger pressed on the object's centre, moved 0, 80 screen pixels (x, y up) over the next frames, held a frame
//                           and lifted, through Input's mouse, as the game's pickers read a touch (the training wheels);
//   web {json}              the message the open web view's page sends when the user taps in it.
// A path is matched as GameObject.Find matches it (from any depth, from the root with a leading "/"), placeholders included;
// where several objects match, the newest is the one on top. An item of an open popup list is named by its text, as the user reads it:
// "Drop-down List/逃げ" (the list opens beside the popup, under its parent), or the text alone. As an NGUI touch, a tap on an object (not a
// Method) reaches it only while its collider and its button are enabled: it waits until they are, as it waits for the object to be there.
// While a request runs, only what the connection layer shows takes a tap.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Taps
{
	// Frames a tap's object is there before the tap (a third of a second).
	private const int FramesToSee = 10;

	private static readonly Queue<string> pending = new Queue<string>();
	private static int framesSeen;

	// Reads the taps in the background, a line each, until the text ends.
	public static void ReadFrom(TextReader reader)
	{
		Thread thread = new Thread(() =>
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				Taps.Add(line);
			}
		});
		thread.IsBackground = true;
		thread.Start();
	}

	public static void Add(string line)
	{
		if (line.Trim().Length > 0)
		{
			lock (Taps.pending)
			{
				Taps.pending.Enqueue(line.Trim());
			}
		}
	}

	// Drops the taps still waiting, as a new start of the player has none.
	internal static void Clear()
	{
		lock (Taps.pending)
		{
			Taps.pending.Clear();
			Taps.framesSeen = 0;
		}
	}

	// Delivers the first waiting tap once its target has been there long enough; the text typed last frame is gone.
	internal static void DeliverNext(UICamera camera)
	{
		Input.inputString = string.Empty;
		string line;
		lock (Taps.pending)
		{
			if (Taps.pending.Count == 0)
			{
				return;
			}
			line = Taps.pending.Peek();
		}
		Action tap = Taps.Resolve(camera, line);
		if (tap == null)
		{
			Taps.framesSeen = 0;
			return;
		}
		if (++Taps.framesSeen <= Taps.FramesToSee)
		{
			return;
		}
		Debug.Log("Tap: " + line);
		tap();
		Taps.framesSeen = 0;
		lock (Taps.pending)
		{
			Taps.pending.Dequeue();
		}
	}

	// What the tap does to its target, or null while the target is not there.
	private static Action Resolve(UICamera camera, string line)
	{
		if (line.StartsWith("web "))
		{
			WebViewObject page = WebViewObject.Open();
			return page == null ? null : (Action)(() => page.Callback(line.Substring(4).Trim()));
		}
		int equals = line.IndexOf('=');
		if (equals > 0)
		{
			GameObject field = Taps.Find(line.Substring(0, equals));
			UIInput input = Taps.Takes(field) ? field.GetComponent<UIInput>() : null;
			UISlider slider = Taps.Takes(field) ? field.GetComponent<UISlider>() : null;
			if (slider != null)
			{
				return () => slider.sliderValue = float.Parse(line.Substring(equals + 1), System.Globalization.CultureInfo.InvariantCulture);
			}
			if (input == null)
			{
				return null;
			}
			return () =>
			{
				camera.Tap(field);
				input.selected = true;
				Input.inputString = line.Substring(equals + 1) + "\n";
			};
		}
		int drag = line.LastIndexOf('>');
		if (drag > 0)
		{
			GameObject dragged = Taps.Find(line.Substring(0, drag));
			return Taps.Takes(dragged) ? () => Taps.Drag(camera.GetComponent<Camera>(), dragged, line.Substring(drag + 1)) : (Action)null;
		}
		GameObject target = Taps.Find(line);
		if (target != null)
		{
			return Taps.Takes(target) ? () => camera.Tap(target) : (Action)null;
		}
		int space = line.LastIndexOf(' ');
		target = space > 0 ? Taps.Find(line.Substring(0, space)) : null;
		if (target == null)
		{
			return null;
		}
		return () => target.SendMessage(line.Substring(space + 1), target, SendMessageOptions.DontRequireReceiver);
	}

	// A finger pressed on the object's centre, moved by "x,y" screen pixels (y up) over the next frames, held there a frame and lifted:
	// through Input, as the game's pickers read a touch; the next tap comes after it.
	private static void Drag(Camera camera, GameObject go, string by)
	{
		float[] v = Array.ConvertAll(by.Split(','), x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture));
		Vector3 start = camera.WorldToScreenPoint(go.transform.position);
		Vector3[] finger = new Vector3[Taps.FramesToSee];
		for (int i = 0; i < finger.Length; i++)
		{
			finger[i] = start + new Vector3(v[0], v[1], 0f) * Mathf.Min(i / (finger.Length - 3f), 1f);
		}
		Input.Drag(finger);
	}

	private static GameObject Find(string path)
	{
		GameObject found = null;
		GameObject connecting = GameObject.Find("/Camera(2D)/Camera(GUI)/layerConnection(Clone)");
		string[] parts = path.Split('/');
		bool fromRoot = path.StartsWith("/");
		foreach (GameObject go in GameObject.SceneObjects())
		{
			if (go.activeInHierarchy && (go.MatchesPath(parts, fromRoot) || Taps.IsItem(go, parts, fromRoot))
				&& (connecting == null || Taps.Within(go.transform, connecting.transform)))
			{
				found = go;
			}
		}
		return found;
	}

	// An item of an open popup list, named by its text as the user reads it: ".../Drop-down List/逃げ".
	private static bool IsItem(GameObject go, string[] parts, bool fromRoot)
	{
		UILabel label = go.GetComponent<UILabel>();
		Transform list = go.transform.parent;
		return label != null && label.text == parts[parts.Length - 1] && list != null && list.name == "Drop-down List"
			&& list.gameObject.MatchesPath(parts.Take(parts.Length - 1).ToArray(), fromRoot);
	}

	// As an NGUI touch, a tap reaches only an object whose collider and button are enabled (a disabled button's collider is off).
	private static bool Takes(GameObject go)
	{
		Collider collider = go != null ? go.GetComponent<Collider>() : null;
		UIButton button = go != null ? go.GetComponent<UIButton>() : null;
		return go != null && (collider == null || collider.enabled) && (button == null || button.isEnabled);
	}

	// While a request runs, the connection layer's loading screen covers the screen and takes every touch but those on what it shows.
	private static bool Within(Transform t, Transform ancestor)
	{
		for (; t != null; t = t.parent)
		{
			if (t == ancestor)
			{
				return true;
			}
		}
		return false;
	}
}
