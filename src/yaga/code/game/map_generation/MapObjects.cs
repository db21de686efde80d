using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// Spawns the environment's assets for the generated map: the floor, the border boxes and the
	/// room placeholders. Assets load asynchronously, so objects appear when their template does.
	/// The map's root stands at the world origin.
	/// </summary>
	public static class MapObjects {
		/// <summary>
		/// One floor asset over the map, grown by padding on every side.
		/// </summary>
		public static void CreateFloor(EnvironmentAssetsLibrary library, Transform root, Bounds bounds,
			float padding) {
			var floorAsset = library.GetRandomAsset("floor");
			if (floorAsset == null) {
				return;
			}

			floorAsset.LoadTemplateAsync(template => {
				var floor = template.Spawn(root, bounds.center);
				floor.transform.localScale = new Vector3(bounds.size.x + padding * 2f, bounds.size.y + padding * 2f, 1f);
			});
		}

		/// <summary>
		/// Spawns up to count boxes off the end of the list under the root's "boxes" object, each
		/// at the center of the cells it covers, and removes them from the list. A box whose kind,
		/// size and tag the library lacks takes the untagged asset.
		/// </summary>
		public static void CreateBoxObjects(EnvironmentAssetsLibrary library, Transform root, Bounds bounds,
			List<MapBoxInstance> boxes, int count) {
			var boxesRoot = GetOrCreateChild(root, "boxes");

			for (int i = 0; i < count && boxes.Count > 0; i++) {
				var box = boxes[boxes.Count - 1];
				boxes.RemoveAt(boxes.Count - 1);

				var asset = library.GetBoxAsset(box.CellType, box.side, box.additionalTag) ??
				            library.GetBoxAsset(box.CellType, box.side, null);
				if (asset == null) {
					continue;
				}

				Vector2 position = MapGridHelpers.GridToWorld(bounds, box.x, box.y) +
				                   Vector2.one * (box.side - 1) * 0.5f;
				asset.LoadTemplateAsync(template => template.Spawn(boxesRoot, position));
			}
		}

		/// <summary>
		/// Fills a placeholder's area of the room with assets tagged "placeholder_" and its type,
		/// one to a tile, under the parent's rootName object. Empty-floor placeholders spawn
		/// nothing.
		/// </summary>
		public static void InstantiatePlaceholder(EnvironmentAssetsLibrary library, Transform parent,
			Bounds roomBounds, MapGridPlaceholderData data, string rootName) {
			if (data.Type == MapPlaceholderType.None) {
				return;
			}

			var placeholdersRoot = GetOrCreateChild(parent, rootName);
			string tag = "placeholder_" + data.Type.ToString().ToLowerInvariant();
			GetTiles(data.Size, out int columns, out int rows);
			float tileWidth = data.Width / (float) columns;
			float tileHeight = data.Height / (float) rows;

			for (int column = 0; column < columns; column++) {
				for (int row = 0; row < rows; row++) {
					var asset = library.GetRandomAsset(tag);
					if (asset == null) {
						return;
					}

					Vector2 position = (Vector2) (roomBounds.min - parent.position) + new Vector2(
						data.X + (column + 0.5f) * tileWidth,
						data.Y + (row + 0.5f) * tileHeight);
					asset.LoadTemplateAsync(template => template.Spawn(placeholdersRoot, position));
				}
			}
		}

		private static void GetTiles(MapPlaceholderSize size, out int columns, out int rows) {
			switch (size) {
				case MapPlaceholderSize.Size_1x2: columns = 1; rows = 2; return;
				case MapPlaceholderSize.Size_2x1: columns = 2; rows = 1; return;
				case MapPlaceholderSize.Size_2x2: columns = 2; rows = 2; return;
				case MapPlaceholderSize.Size_1x4: columns = 1; rows = 4; return;
				case MapPlaceholderSize.Size_4x1: columns = 4; rows = 1; return;
				case MapPlaceholderSize.Size_4x4: columns = 4; rows = 4; return;
			}

			columns = 1;
			rows = 1;
		}

		private static Transform GetOrCreateChild(Transform parent, string name) {
			var child = parent.Find(name);
			if (child == null) {
				child = new GameObject(name).transform;
				child.SetParent(parent);
			}

			return child;
		}
	}
}
