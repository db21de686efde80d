/*
 * Personality asset whose display name and title are localized from the asset name, for example
 * "wise.name", and not from id.
 */
using UnityEngine;

namespace yaga.code.game.scriptableobjects
{
	public class PersonalityData : ScriptableObject
	{
		public string id;

		public Sprite Portrait;
		public bool IsHidden = false;

		public string Id { get { return id; } }

		public string GetDisplayName()
		{
			return LocalizedStrings.GetString(name + ".name");
		}

		public string GetTitle()
		{
			return LocalizedStrings.GetString(name + ".title");
		}
	}
}
