using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// Turns the border markers of a grid into solid cells and covers the solid cells with square
	/// boxes, the largest that fit first, marking the covered cells Boxed.
	/// </summary>
	public class MapGridSolver {
		/// <summary>
		/// The widest box, in cells, that the environment libraries hold.
		/// </summary>
		private const int MaxBoxSide = 3;

		/// <summary>
		/// The tag of a box that touches walkable ground, whose art shows an edge.
		/// </summary>
		private const string EdgeTag = "edge";

		private readonly MapGridData grid;

		public List<MapCellRef> CellsToFill = new List<MapCellRef>();
		public List<MapBoxInstance> Boxes = new List<MapBoxInstance>();

		public MapGridSolver(MapGridData grid) {
			this.grid = grid;
		}

		/// <summary>
		/// Must-fill markers become borders, may-fill markers become borders at fillRate, and the
		/// half-chance cells become their full kind or walkable ground at even odds.
		/// </summary>
		public void ResolveMapCells(float fillRate) {
			for (int x = 0; x < grid.SizeX; x++) {
				for (int y = 0; y < grid.SizeY; y++) {
					switch (grid[x, y]) {
						case MapCellType.BorderSpreadMustFill:
							grid[x, y] = MapCellType.Border;
							break;
						case MapCellType.BorderSpread:
							grid[x, y] = Random.value < fillRate ? MapCellType.Border : MapCellType.Empty;
							break;
						case MapCellType.Wall_50:
							grid[x, y] = Random.value < 0.5f ? MapCellType.Wall : MapCellType.Walkable;
							break;
						case MapCellType.Hole_50:
							grid[x, y] = Random.value < 0.5f ? MapCellType.Hole : MapCellType.Walkable;
							break;
						case MapCellType.Spike_50:
							grid[x, y] = Random.value < 0.5f ? MapCellType.Spike : MapCellType.Walkable;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Lists the cells that boxes must cover from the grid's far corner back, so that taking
		/// them off the end starts at cell 0, 0 and each box grows into cells not yet covered.
		/// </summary>
		public void GatherFillableCells() {
			CellsToFill.Clear();
			for (int x = grid.SizeX - 1; x >= 0; x--) {
				for (int y = grid.SizeY - 1; y >= 0; y--) {
					if (IsFillable(grid[x, y])) {
						CellsToFill.Add(new MapCellRef {x = x, y = y, CellType = grid[x, y]});
					}
				}
			}
		}

		/// <summary>
		/// Takes up to count cells off the list; each cell not yet covered gets the largest square
		/// box of its kind that fits from it towards higher x and y.
		/// </summary>
		public void GenerateBlocks(int count) {
			for (int i = 0; i < count && CellsToFill.Count > 0; i++) {
				var cell = CellsToFill[CellsToFill.Count - 1];
				CellsToFill.RemoveAt(CellsToFill.Count - 1);

				if (grid[cell.x, cell.y] != cell.CellType) {
					continue;
				}

				int side = MaxBoxSide;
				while (side > 1 && !FitsBox(cell, side)) {
					side--;
				}

				for (int x = cell.x; x < cell.x + side; x++) {
					for (int y = cell.y; y < cell.y + side; y++) {
						grid[x, y] = MapCellType.Boxed;
					}
				}

				Boxes.Add(new MapBoxInstance {x = cell.x, y = cell.y, side = side, CellType = cell.CellType});
			}
		}

		/// <summary>
		/// Tags the boxes that touch walkable ground on any side or corner.
		/// </summary>
		public void ComputeAdditionalTags() {
			for (int i = 0; i < Boxes.Count; i++) {
				var box = Boxes[i];
				if (TouchesWalkable(box)) {
					box.additionalTag = EdgeTag;
					Boxes[i] = box;
				}
			}
		}

		private static bool IsFillable(MapCellType cellType) {
			switch (cellType) {
				case MapCellType.Border:
				case MapCellType.Wall:
				case MapCellType.Hole:
				case MapCellType.Spike:
				case MapCellType.Decoration:
					return true;
			}

			return false;
		}

		private bool FitsBox(MapCellRef cell, int side) {
			if (cell.x + side > grid.SizeX || cell.y + side > grid.SizeY) {
				return false;
			}

			for (int x = cell.x; x < cell.x + side; x++) {
				for (int y = cell.y; y < cell.y + side; y++) {
					if (grid[x, y] != cell.CellType) {
						return false;
					}
				}
			}

			return true;
		}

		private bool TouchesWalkable(MapBoxInstance box) {
			for (int x = box.x - 1; x <= box.x + box.side; x++) {
				for (int y = box.y - 1; y <= box.y + box.side; y++) {
					if (x < 0 || y < 0 || x >= grid.SizeX || y >= grid.SizeY) {
						continue;
					}

					if (grid[x, y] == MapCellType.Walkable || grid[x, y] == MapCellType.WalkableClean) {
						return true;
					}
				}
			}

			return false;
		}
	}
}
