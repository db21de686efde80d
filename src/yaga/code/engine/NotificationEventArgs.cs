/*
 * Event payload with the notification text, world position and type string.
 */
using UnityEngine;

namespace yaga.code.engine
{
	public class NotificationEventArgs : YagaEventArgs
	{
		public string Text;
		public Vector2 WorldPosition;
		public string Type;
	}
}
