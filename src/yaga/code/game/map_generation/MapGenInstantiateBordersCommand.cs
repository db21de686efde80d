/*
 * Incremental map-generation step that draws rooms and roads into a cell grid, grows border
 * markers around them, fits filler blocks, instantiates them and posts a minimap event. Execute is
 * called repeatedly and returns false until done. Each call does one slice of work: grid setup,
 * one room, one road, one of nine spread passes, solver setup, a block-generation batch, then a
 * box-instantiation batch. The grid is also stored in state.grid for later steps.
 */
using System.Linq;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.content;
using yaga.code.game.utils;

namespace yaga.code.game.map_generation {
	public class MapGenInstantiateBordersCommand : IMapGenCommand {
		/// <summary>
		/// Null before the first call and again after completion; Execute treats null as the setup
		/// stage.
		/// </summary>
		private MapGridData grid;
		private MapGridData tempGrid;
		/// <summary>
		/// Stage counters for rooms, roads and spread passes, each advanced once per Execute call.
		/// </summary>
		private int roomIndex;
		private int roadIndex;
		private int markerSpread;

		/// <summary>
		/// Created on the first box-fitting call over the same grid.
		/// </summary>
		private MapGridSolver solver;
		private Transform rootTransform;

		public MapGenInstantiateBordersCommand(Transform root) {
			rootTransform = root;
		}

		/// <summary>
		/// The first call builds the solver, resolves cells with BorderFillRate and gathers
		/// fillable cells. Later calls pass 250 to GenerateBlocks while cells remain to fill. When
		/// none remain, it computes extra tags and reports done.
		/// </summary>
		private bool ExecuteBoxFitting(MapGenStateData state, MapGenInputData input) {
			if (solver == null) {
				solver = new MapGridSolver(grid);
				solver.ResolveMapCells(input.mapData.Metrics.BorderFillRate);
				solver.GatherFillableCells();
				return false;
			}

			if (solver.CellsToFill.Count > 0) {
				solver.GenerateBlocks(250);
				return false;
			}

			solver.ComputeAdditionalTags();
			return true;
		}

		/// <summary>
		/// Grid dimensions are the bounding box size rounded, e.g. a 40.4 by 30.6 box gives 40 by
		/// 31. tempGrid has the same size for the buffered spread passes.
		/// </summary>
		private void Init(MapGenStateData state) {
			Vector3 size = state.mapBoundingBox.size;
			int sizeX = Mathf.RoundToInt(size.x);
			int sizeY = Mathf.RoundToInt(state.mapBoundingBox.size.y);
			state.grid = new MapGridData(sizeX, sizeY);
			grid = state.grid;
			tempGrid = new MapGridData(sizeX, sizeY);
		}

		/// <summary>
		/// Stamps the room's own grid data at the room's min corner. KeepFloorClean overrides
		/// IsInterior, which overrides Walkable.
		/// </summary>
		private void MarkRoom(MapGenStateData state, int roomIndex) {
			SpawnedRoom room = state.spawnedRooms[roomIndex];
			var bounds = room.Room.GetRoomBounds(room.Position);
			MapGridHelpers.WorldToGrid(state.mapBoundingBox, bounds.min, out int x, out int y);

			MapCellType cellType = MapCellType.Walkable;
			
			if (room.Room.IsInterior)
				cellType = MapCellType.Interior;
			
			if (room.Room.KeepFloorClean)
				cellType = MapCellType.WalkableClean;
			
			grid.Merge(room.Room.GridData, x, y, cellType);
		}

		private void MarkRoad(MapGenStateData state, MapGenInputData input, int roadIndex) {
			SpawnedRoad road = state.spawnedRoads[roadIndex];
			float roadWidth = input.mapData.Metrics.RoadWidth / 2f;

			// A default Bounds is a zero-size box at the origin, so the scanned area also
			// stretches to the world origin; the distance test still filters the cells.
			var bounds = new Bounds();
			bounds.Encapsulate(road.Start);
			bounds.Encapsulate(road.End);
			bounds.Expand(input.mapData.Metrics.RoadWidth);

			MapGridHelpers.WorldToGrid(state.mapBoundingBox, bounds.min, out int minX, out int minY);
			MapGridHelpers.WorldToGrid(state.mapBoundingBox, bounds.max, out int maxX, out int maxY);

			// do margin outside of the world to eliminate bound fills
			minX = Mathf.Max(minX - 4, 0);
			minY = Mathf.Max(minY - 4, 0);
			// Upper limits are clamped to the grid size and used as exclusive loop bounds, so
			// every index stays in range.
			maxX = Mathf.Min(maxX + 4, grid.SizeX);
			maxY = Mathf.Min(maxY + 4, grid.SizeY);

			for (int x = minX; x < maxX; x++) {
				for (int y = minY; y < maxY; y++) {
					Vector2 point = MapGridHelpers.GridToWorld(state.mapBoundingBox, x, y);
					float distance = YagaMath.DistancePointToLineSegment(point, road.Start, road.End, true);
					// Cells whose world point lies within half the road width of the segment
					// become Walkable.
					if (distance < roadWidth) {
						grid[x, y] = MapCellType.Walkable;
					}
				}
			}
		}

		/// <summary>
		/// Writes newValue when any cell of the 3x3 block in source, the centre included, holds
		/// previousValue. Reading source and writing destination stops a pass from feeding on its
		/// own output.
		/// </summary>
		private void TryToExtend(MapGridData source, MapGridData destination, int i, int j, MapCellType previousValue,
			MapCellType newValue) {
			if (AnyNeighbourhasValue(source, i, j, previousValue)) {
				destination[i, j] = newValue;
			}
		}

		private bool AnyNeighbourhasValue(MapGridData grid, int x, int y, MapCellType value) {
			for (int i = -1; i <= 1; i++) {
				for (int j = -1; j <= 1; j++) {
					// At the edges, neighbours outside the grid read the nearest edge cell
					// instead.
					int sx = Mathf.Clamp(x + i, 0, grid.SizeX - 1);
					int sy = Mathf.Clamp(y + j, 0, grid.SizeY - 1);
					if (grid[sx, sy] == value) {
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Runs one growth pass over Empty cells; every other cell is copied through unchanged.
		/// Pass 0 marks empties beside any walkable, border, wall, hole or spike cell as
		/// BorderSpread. Passes 0–1 grow BorderSpread, pass 2 adds a BorderSpreadMustFill ring,
		/// pass 3 adds BorderSpread outside it, and passes 4–8 keep growing BorderSpread. Interior
		/// spreads on passes 0–2; because it is checked last, it overwrites the other results.
		/// </summary>
		private void SpreadMarkers(int spread) {
			tempGrid.Reset();
			for (int i = 0; i < grid.SizeX; i++) {
				for (int j = 0; j < grid.SizeY; j++) {
					tempGrid[i, j] = grid[i, j];

					if (grid[i, j] == MapCellType.Empty) {
						if (spread == 0) {
							TryToExtend(grid, tempGrid, i, j, MapCellType.Walkable, MapCellType.BorderSpread);
							TryToExtend(grid, tempGrid, i, j, MapCellType.WalkableClean, MapCellType.BorderSpread);
							TryToExtend(grid, tempGrid, i, j, MapCellType.Border, MapCellType.BorderSpread);
							TryToExtend(grid, tempGrid, i, j, MapCellType.Wall, MapCellType.BorderSpread);
							TryToExtend(grid, tempGrid, i, j, MapCellType.Wall_50, MapCellType.BorderSpread);
							TryToExtend(grid, tempGrid, i, j, MapCellType.Hole, MapCellType.BorderSpread);
							TryToExtend(grid, tempGrid, i, j, MapCellType.Hole_50, MapCellType.BorderSpread);
							TryToExtend(grid, tempGrid, i, j, MapCellType.Spike, MapCellType.BorderSpread);
							TryToExtend(grid, tempGrid, i, j, MapCellType.Spike_50, MapCellType.BorderSpread);
						}

						if (spread < 2) {
							TryToExtend(grid, tempGrid, i, j, MapCellType.BorderSpread, MapCellType.BorderSpread);
						}

						if (spread == 2) {
							TryToExtend(grid, tempGrid, i, j, MapCellType.BorderSpread,
								MapCellType.BorderSpreadMustFill);
						}

						if (spread == 3) {
							TryToExtend(grid, tempGrid, i, j, MapCellType.BorderSpreadMustFill,
								MapCellType.BorderSpread);
						}

						if (spread > 3) {
							TryToExtend(grid, tempGrid, i, j, MapCellType.BorderSpread, MapCellType.BorderSpread);
						}

						if (spread < 3) {
							TryToExtend(grid, tempGrid, i, j, MapCellType.Interior, MapCellType.Interior);
						}
					}
				}
			}

			grid.CopyFrom(tempGrid);
		}

		/// <summary>
		/// The while body always returns, so each call hands the boxes and 50 to CreateBoxObjects
		/// once. The stage ends only when that call empties solver.Boxes, since this code never
		/// changes it.
		/// </summary>
		private bool InstantiateBoxes(MapGenStateData state, MapGenInputData input) {
			while (solver.Boxes.Count > 0) {
				MapObjects.CreateBoxObjects(input.environmentLibrary, rootTransform, state.mapBoundingBox,
					solver.Boxes, 50);
				return false;
			}

			return true;
		}

		public bool Execute(MapGenStateData state, MapGenInputData input) {
			if (grid == null) {
				Init(state);
				return false;
			}

			if (roomIndex < state.spawnedRooms.Count) {
				MarkRoom(state, roomIndex);
				roomIndex++;
				return false;
			}

			if (roadIndex < state.spawnedRoads.Count) {
				MarkRoad(state, input, roadIndex);
				roadIndex++;
				return false;
			}

			// Nine passes, numbered 0 to 8, matching the pass rules in SpreadMarkers.
			if (markerSpread < 9) {
				SpreadMarkers(markerSpread);
				markerSpread++;
				return false;
			}

			if (!ExecuteBoxFitting(state, input)) {
				return false;
			}

			if (!InstantiateBoxes(state, input)) {
				return false;
			}

			// The minimap event carries the grid, the map bounds and the environment tag. It is
			// posted only when Globals exists and the map does not disable the minimap.
			if (Globals.Instance != null && input.mapData.DisableMinimap == false) {
				var arg = new GenerateMinimapEventArgs();
				arg.MinimapGridData = grid;
				arg.MapBounds = state.mapBoundingBox;
				arg.RegionTag = input.mapData.EnvironmentTag.ToString();
				Globals.Instance.Events.PostPersistentEvent((uint) EventID.ON_MINIMAP_GENERATE, arg);
			}

			// Drops this command's references; state.grid still holds the grid.
			grid = null;
			tempGrid = null;
			return true;
		}

		/// <summary>
		/// Draws open exits in magenta, then the grid and the solver's boxes while they exist.
		/// </summary>
		public void Visualize(MapGenStateData state, MapGenInputData input) {
			foreach (var exit in state.availableExits) {
				MapGeneratorDebug.DrawExit(exit, Color.magenta);
			}

			if (grid == null) {
				return;
			}

			MapGridHelpers.DrawGrid(state.mapBoundingBox, grid, false, false, false);

			if (solver != null) {
				MapGridHelpers.DrawBoxes(state.mapBoundingBox, solver.Boxes);
			}
		}
	}
}
