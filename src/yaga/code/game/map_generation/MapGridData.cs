using System;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// A grid of map cells, one world unit each, stored row by row; x runs along a row and y picks
	/// the row.
	/// </summary>
	[Serializable]
	public class MapGridData {
		public int SizeX;
		public int SizeY;
		public MapCellType[] Cells;

		public MapGridData(int sizeX, int sizeY) {
			SizeX = sizeX;
			SizeY = sizeY;
			Cells = new MapCellType[sizeX * sizeY];
			Reset();
		}

		public MapCellType this[int x, int y] {
			get { return Cells[y * SizeX + x]; }
			set { Cells[y * SizeX + x] = value; }
		}

		/// <summary>
		/// Writes the other grid in with its first cell at x, y; its Empty cells become
		/// emptyCellType and the rest keep their own type. Cells that fall outside are dropped.
		/// </summary>
		public void Merge(MapGridData other, int x, int y, MapCellType emptyCellType) {
			for (int i = 0; i < other.SizeX; i++) {
				for (int j = 0; j < other.SizeY; j++) {
					int gx = x + i;
					int gy = y + j;
					if (gx < 0 || gy < 0 || gx >= SizeX || gy >= SizeY) {
						continue;
					}

					var cell = other[i, j];
					this[gx, gy] = cell == MapCellType.Empty ? emptyCellType : cell;
				}
			}
		}

		/// <summary>
		/// Copies every cell of a grid of the same size.
		/// </summary>
		public void CopyFrom(MapGridData other) {
			Array.Copy(other.Cells, Cells, Cells.Length);
		}

		public void Reset() {
			for (int i = 0; i < Cells.Length; i++) {
				Cells[i] = MapCellType.Empty;
			}
		}
	}
}
