// Stand-in for the MatriX XMPP client library (not rebuilt; its chat server is not rebuilt either): runs the client's events on the next frame, as the library's socket events come after the call that caused them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Matrix.Xmpp.Client
{
	internal class XmppDispatcher : MonoBehaviour
	{
		private static XmppDispatcher instance;
		private readonly List<Action> pending = new List<Action>();

		public static void Post(Action action)
		{
			if (instance == null)
			{
				instance = new GameObject("XmppDispatcher").AddComponent<XmppDispatcher>();
				DontDestroyOnLoad(instance.gameObject);
			}
			instance.pending.Add(action);
		}

		private void Update()
		{
			List<Action> actions = new List<Action>(this.pending);
			this.pending.Clear();
			actions.ForEach(x => x());
		}
	}
}
