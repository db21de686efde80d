/*
 * Applies the configured sorting layer and sorting order to a trail renderer once, at Start.
 */
using UnityEngine;

namespace yaga.code.game.behaviours
{
	public class TrailRendererLayer : MonoBehaviour
	{
		public TrailRenderer trail;
		public string SortLayer;
		public int SortOrder;
		
		void Start()
		{
			trail.sortingLayerName = SortLayer;
			trail.sortingOrder = SortOrder;
		}
	}
}
