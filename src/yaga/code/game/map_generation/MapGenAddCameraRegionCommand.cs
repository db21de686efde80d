/*
 * Map-generation step that adds one rectangular camera region under the given root, covering the
 * state's camera-region bounds and zooming to a set orthographic size. It finishes in a single
 * Execute call, and Visualize draws nothing.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using yaga.code.game.utils;

namespace yaga.code.game.map_generation {
	public class MapGenAddCameraRegionCommand : IMapGenCommand {
		private readonly Transform rootTransform;

		public MapGenAddCameraRegionCommand(Transform root) {
			rootTransform = root;
		}

		public bool Execute(MapGenStateData state, MapGenInputData input) {
			// Skip adding region if bounds are 0x0 size
			Vector3 size = state.mapCameraRegionBounds.size;
			// A zero size vector has magnitude 0, so empty bounds end the step successfully
			// without creating an object.
			if (size.magnitude == 0) return true;

			var go = new GameObject("yaga_camera_region");
			go.transform.SetParent(rootTransform);

			var region = go.AddComponent<YagaCameraRegion>();
			region.TriggerShape = TriggerShape.RECTANGLE;
			region.transform.position = state.mapCameraRegionBounds.center;
			region.transform.localScale = state.mapCameraRegionBounds.size;
			region.SetOnStart = false;
			region.ChangeZoom = true;
			// 5 is used only when Globals.Instance is absent; otherwise the tweakable camera size
			// replaces it.
			region.OrthoSize = 5f;
			if (Globals.Instance) {
				region.OrthoSize = Globals.Instance.GameFeelTweakables.GetCameraSize();
			}

			return true;
		}

		public void Visualize(MapGenStateData state, MapGenInputData input) { }
	}
}
