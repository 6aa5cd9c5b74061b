// Stand-in for the Unity engine (not rebuilt): AnimationClip, an animation without curves (nothing moves); it has a length, a wrap mode and its events.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public float length { get; internal set; }

		// The wrap mode a state made from the clip starts with.
		public WrapMode wrapMode { get; set; }

		public void AddEvent(AnimationEvent evt)
		{
			this.eventList.Add(evt);
		}
	}
}
