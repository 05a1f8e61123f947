// Stand-in for GameSparks' GS: the session with the in-process server; answers are handed out on a later frame.
using System;
using System.Collections.Generic;
using GameSparks.Platforms;
using UnityEngine;

namespace GameSparks.Core
{
	public static class GS
	{
		// Every request sent, in order, as its JSON data.
		public static readonly List<GSData> SentRequests = new List<GSData>();

		// Billing requests answer unpaid unless a caller sets this.
		public static bool BillingPaid;

		// Event answers a caller sets (event key -> JSON) are given instead of the server folder's file.
		public static readonly Dictionary<string, string> Answers = new Dictionary<string, string>();

		internal static string UserId;

		static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

		public static bool Available => GSPlatform != null;

		public static bool Authenticated => UserId != null;

		public static PlatformBase GSPlatform { get; internal set; }

		public static void Reset()
		{
			UserId = null;
		}

		internal static void Post(Action deliver)
		{
			pending.Add(new KeyValuePair<int, Action>(Time.frameCount, deliver));
		}

		internal static void DeliverDue()
		{
			int frame = Time.frameCount;
			int i;
			while ((i = pending.FindIndex(p => p.Key < frame)) >= 0)
			{
				Action deliver = pending[i].Value;
				pending.RemoveAt(i);
				deliver();
			}
		}
	}
}
