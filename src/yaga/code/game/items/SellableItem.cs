/*
 * Shop-item component holding tags, a price and a 0–100 spawn chance; its display name and hint
 * are localized strings keyed by the object's name plus a suffix.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.items {
	public class SellableItem : MonoBehaviour {
		public TagList Tags;
		public int MonetaryValue;
		[Range(0, 100)] public int SpawnProbability;
		public string Id => name;
		public string DisplayName => GetLocalizedProperty(".name");
		public string DisplayHint => GetLocalizedProperty(".desc");

		protected string GetLocalizedProperty(string prop) {
			return LocalizedStrings.GetString(Id + prop, logError: false);
		}
	}
}
