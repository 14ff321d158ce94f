// Stand-in for the Lean Touch plug-in: the host puts one finger down, raises the swipe and lifts
// the finger (LeanTouch.Swipe); the game subscribes to OnFingerSwipe and counts the fingers down.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
	public class LeanFinger
	{
		public Vector2 SwipeScreenDelta;
	}

	public static class LeanTouch
	{
		static readonly List<LeanFinger> _fingers = new List<LeanFinger>();
		public static event Action<LeanFinger> OnFingerSwipe;

		public static List<LeanFinger> GetFingers(bool ignoreIfStartedOverGui, int requiredFingerCount, object requiredSelectable) => new List<LeanFinger>(_fingers);

		/// <summary>Host-facing: one finger swipes by that screen delta and is lifted.</summary>
		public static void Swipe(Vector2 screenDelta)
		{
			var finger = new LeanFinger { SwipeScreenDelta = screenDelta };
			_fingers.Add(finger);
			try { OnFingerSwipe?.Invoke(finger); }
			finally { _fingers.Remove(finger); }
		}
		internal static void Clear() { _fingers.Clear(); OnFingerSwipe = null; }
	}
}
