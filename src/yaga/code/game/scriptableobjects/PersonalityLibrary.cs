/*
 * Personality library matched by id with case ignored, plus a portrait lookup.
 */
using System;
using UnityEngine;
using yaga.code.game.attributes;
using yaga.code.game.audio;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.items;

namespace yaga.code.game.scriptableobjects
{
	[Serializable]
	public class PersonalityLibrary : ContentTypeLibrary<PersonalityData>
	{
		/// <summary>
		/// Null or empty ids never match; otherwise "Wise" and "wise" find the same entry.
		/// </summary>
		protected override bool HasId(PersonalityData personality, string id)
		{
			if (string.IsNullOrEmpty(id)) return false;

			return personality.Id.ToLowerInvariant() == id.ToLowerInvariant();
		}

		/// <summary>
		/// Falls back to the "neutral" personality when the id finds nothing, and returns null when
		/// neither exists.
		/// </summary>
		public Sprite GetSprite(string id)
		{
			var personality = GetById(id);

            if (personality == null) personality = GetById("neutral");
			if (personality != null)
			{
				return personality.Portrait;
			}

			return default;
		}
	}
}
