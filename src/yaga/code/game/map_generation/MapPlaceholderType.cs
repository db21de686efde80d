/*
 * Enums, structs and one command interface shared across map generation. Each command receives
 * MapGenStateData and MapGenInputData both to execute and to visualize, and Execute reports its
 * result as a bool. MapCellType gives every grid cell a one-character code, and MapBoxInstance and
 * MapCellRef place such cells at integer coordinates. MapGenPhase lists the generation steps in
 * order from Start to Done.
 */
namespace yaga.code.game.map_generation
{
    [System.Serializable]
    public enum BrushType
    {
        Empty = 0,
        /// <summary>
        /// Apart from Full, values run 1 to 10 as a count written in binary, not as separate bits:
        /// Full_S is 3, equal to Full_N | Full_E, so these members cannot be combined as flags.
        /// </summary>
        Full_N = 0b1,
        Full_E = 0b10,
        Full_S = 0b11,
        Full_W = 0b100,
        Wall_50 = 0b101,
        Hole = 0b110,
        Hole_50 = 0b111,
        Spike = 0b1000,
        Spike_50 = 0b1001,
        Decoration = 0b1010,
        /// <summary>
        /// Full is 128, the only value with bit 7 set, clear of every other member.
        /// </summary>
        Full = 0b10000000,
    }
    
    public enum Direction
    {
        None,
        North,
        East,
        South,
        West,
    }
    
    public enum ExitType
    {
        Any,
        CriticalExit
    }
    
    public interface IMapGenCommand
    {
        bool Execute(MapGenStateData state, MapGenInputData input);
        void Visualize(MapGenStateData state, MapGenInputData input);
    }
    
    public struct MapBoxInstance
    {
        public int x;
        public int y;
        public int side;
        public MapCellType CellType;
        public string additionalTag;
    }
    
    public struct MapCellRef
    {
        public int x;
        public int y;
        public MapCellType CellType;
    }

    public enum MapCellType
    {
        /// <summary>
        /// Each member's value is its character code, for example Wall is 'W', 87, so a cell
        /// converts to and from a char by casting; lower-case letters mark the _50 variants.
        /// </summary>
        Empty = ' ',
        Border = '#',
        Wall = 'W', 
        Wall_50 = 'w',
        Hole = 'H',
        Hole_50 = 'h',
        Spike = 'S',
        Spike_50 = 's',
        Decoration = 'D',
        Walkable = '.',
        WalkableClean = ',',
        Interior = '_',
        BorderSpread = '0', //May be expanded with an additional border tile
        BorderSpreadMustFill = '2', //Must be expanded with an additional border tile
        Boxed = '@'
    }
    
    public enum MapGenPhase
    {
        Start,
        SelectQuestsAndRooms,
        LayoutRooms,
        InstantiateRooms,
        AddFloor,
        AddBorders,
        Done
    }

    public enum MapPlaceholderSize
    {
        Size_1x1, //Single tile
        Size_1x2, //Compact vertical split
        Size_2x1, //Compact horizontal split
        Size_2x2, //Full quad split
        Size_1x4, //Full nonuniform vertical split
        Size_4x1, //Full nonuniform horizontal split
        Size_4x4, //Full uniform quad split
    }

    public enum MapPlaceholderType
    {
        None,       //Empty floor
        Blocker,    //Wall-like
        Destructible, //Barrel-like
        Hole,       //Hole-like
    }
    
    [System.Serializable]
    public struct QuestRestrictions
    {
        [UnityEngine.Header("Repeatability")]
        public bool NoRepeatInStory;
        
        [UnityEngine.Header("Required Quest Flags")]
        public string QuestId;
        public string FlagId;
        [UnityEngine.Tooltip("Optional: Leave blank if you don't care about the value of the flag")]
        public string FlagValue;
    }

    public enum RoomLinkType
    {
        Root,
        Before,
        Branch,
        After,
        Isolated
    }

    [System.Serializable]
    public struct RoomObject
    {
        public UnityEngine.GameObject PrefabLink;
        public UnityEngine.Vector3 Position;
        public UnityEngine.Vector3 Scale;
        public UnityEngine.Vector3 Rotation;
    }
    
    public enum RoomPlacementMode
    {
        BuildChain,
        AddLeaf,
        Isolated
    }
}
