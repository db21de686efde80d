/*
 * Links an audible-event id, picked from Strings.AudibleEvents in the inspector, to an FMOD event
 * reference and a parameter string.
 */
using FMODUnity;
using yaga.code.utils;

namespace yaga.code.game.behaviours
{
	[System.Serializable]
	public struct AudibleEventData
	{
		[Strings.YagaProperty(typeof(Strings.AudibleEvents))] public string AudibleEventId;
		[EventRef] public string SoundEventId;
		public string Parameter;
	}
}
