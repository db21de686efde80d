using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.scriptableobjects;

namespace yaga.code.game.content
{
	/// <summary>
	/// A tagged template in an asset pack, picked by its tags and rarity and loaded when needed.
	/// </summary>
	[Serializable]
	public class YagaContent
	{
		public TagList Tags;
		public Rarity Rarity;
		public string PackId;
		public string TemplatePath;

		/// <summary>
		/// Loads the template from its pack through the shared template cache; the callback gets
		/// null when the pack does not hold it.
		/// </summary>
		public void LoadTemplateAsync(Action<GameObject> onLoadedTemplate)
		{
			ContentLibrary.LoadTemplateAsync(PackId, TemplatePath, onLoadedTemplate);
		}
	}
}
