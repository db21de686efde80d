/*
 * Event payload with the grid data, map bounds and region tag used for minimap generation.
 */
using UnityEngine;
using yaga.code.game.map_generation;

namespace yaga.code.engine {
    public class GenerateMinimapEventArgs : YagaEventArgs
    {
        public MapGridData MinimapGridData;
        public Bounds MapBounds;
        public string RegionTag;
    }
}
