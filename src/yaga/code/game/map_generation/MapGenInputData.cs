using yaga.code.game.scriptableobjects;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// What a map is generated from: the chapter's map data and the environment's assets.
	/// </summary>
	public class MapGenInputData {
		public MapData mapData;
		public EnvironmentAssetsLibrary environmentLibrary;
	}
}
