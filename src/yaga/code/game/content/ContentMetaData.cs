using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.content
{
	/// <summary>
	/// Tags that the content library gives a spawned prefab, read beside the entity's own tags.
	/// </summary>
	public class ContentMetaData : MonoBehaviour
	{
		public TagList Tags = new TagList();

		public bool HasTag(string tag)
		{
			return Tags.HasTag(tag);
		}
	}
}
