/*
 * Serializable score record for one event under one personality, with its description.
 */
using System;

namespace yaga.code.game.user_data.data
{
	[Serializable]
	public class PersonalityEventScore
	{
		public string PersonalityId;
		public string EventId;
		public int TotalScore;
		public string EventDescription;
	}
}
