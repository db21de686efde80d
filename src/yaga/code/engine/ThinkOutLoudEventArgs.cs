/*
 * Event payload for a thought: text key and text, thinker name, origin, forget distance and time,
 * and a static-position flag.
 */
using UnityEngine;

namespace yaga.code.engine
{
	public class ThinkOutLoudEventArgs : YagaEventArgs
	{
		public string TextKey;
		public string Text;
		public string ThinkerName;
		public Vector2 ThoughtOrigin;
		public float DistanceToForget;
		public float TimeToForget;
		public bool StaticPosition;
	}
}
