using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// Converts between world positions and the cells of a grid laid over bounds, with its cell
	/// 0, 0 at bounds.min, and draws grids for debugging.
	/// </summary>
	public static class MapGridHelpers {
		/// <summary>
		/// The cell under a world position, clamped into a grid of the bounds' size rounded to
		/// whole cells.
		/// </summary>
		public static void WorldToGrid(Bounds bounds, Vector2 position, out int x, out int y) {
			WorldToGridComputed(bounds, position, out x, out y);
			x = Mathf.Clamp(x, 0, Mathf.RoundToInt(bounds.size.x) - 1);
			y = Mathf.Clamp(y, 0, Mathf.RoundToInt(bounds.size.y) - 1);
		}

		/// <summary>
		/// The cell under a world position, unclamped, so it can lie outside the grid.
		/// </summary>
		public static void WorldToGridComputed(Bounds bounds, Vector2 position, out int x, out int y) {
			x = Mathf.FloorToInt(position.x - bounds.min.x);
			y = Mathf.FloorToInt(position.y - bounds.min.y);
		}

		/// <summary>
		/// The world position of a cell's center, for cells of cellSize world units.
		/// </summary>
		public static Vector2 GridToWorld(Bounds bounds, int x, int y, float cellSize = 1f) {
			return new Vector2(bounds.min.x + (x + 0.5f) * cellSize, bounds.min.y + (y + 0.5f) * cellSize);
		}

		/// <summary>
		/// Marks each cell with a cross in its type's color; empty, walkable and interior cells
		/// are drawn only when asked for.
		/// </summary>
		public static void DrawGrid(Bounds bounds, MapGridData grid, bool drawEmpty, bool drawWalkable,
			bool drawInterior) {
			for (int x = 0; x < grid.SizeX; x++) {
				for (int y = 0; y < grid.SizeY; y++) {
					var cell = grid[x, y];
					if (cell == MapCellType.Empty && !drawEmpty) continue;
					if ((cell == MapCellType.Walkable || cell == MapCellType.WalkableClean) && !drawWalkable) continue;
					if (cell == MapCellType.Interior && !drawInterior) continue;

					Vector2 center = GridToWorld(bounds, x, y);
					Color color = CellColor(cell);
					Debug.DrawLine(center - new Vector2(0.4f, 0.4f), center + new Vector2(0.4f, 0.4f), color);
					Debug.DrawLine(center - new Vector2(0.4f, -0.4f), center + new Vector2(0.4f, -0.4f), color);
				}
			}
		}

		/// <summary>
		/// Outlines each box over the cells it covers.
		/// </summary>
		public static void DrawBoxes(Bounds bounds, List<MapBoxInstance> boxes) {
			foreach (var box in boxes) {
				Vector2 min = new Vector2(bounds.min.x + box.x, bounds.min.y + box.y);
				Vector2 max = min + Vector2.one * box.side;
				Color color = CellColor(box.CellType);
				Debug.DrawLine(min, new Vector2(max.x, min.y), color);
				Debug.DrawLine(new Vector2(max.x, min.y), max, color);
				Debug.DrawLine(max, new Vector2(min.x, max.y), color);
				Debug.DrawLine(new Vector2(min.x, max.y), min, color);
			}
		}

		private static Color CellColor(MapCellType cell) {
			switch (cell) {
				case MapCellType.Walkable:
				case MapCellType.WalkableClean:
					return Color.green;
				case MapCellType.Interior:
					return Color.blue;
				case MapCellType.Empty:
					return Color.gray;
			}

			return Color.red;
		}
	}
}
