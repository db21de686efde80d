/*
 * Single-call map-generation step that creates the floor under the root from the environment
 * library, sized by the map bounding box plus the metrics' floor padding.
 */
using UnityEngine;

namespace yaga.code.game.map_generation {
	public class MapGenInstantiateFloorsCommand : IMapGenCommand {
		private readonly Transform rootTransform;

		public MapGenInstantiateFloorsCommand(Transform root) {
			rootTransform = root;
		}

		public bool Execute(MapGenStateData state, MapGenInputData input) {
			MapObjects.CreateFloor(input.environmentLibrary,
				rootTransform,
				state.mapBoundingBox,
				state.metrics.FloorPadding);
			return true;
		}

		public void Visualize(MapGenStateData state, MapGenInputData input) { }
	}
}
