using System.Linq;
using UnityEngine;
using Xunit;
using yaga.code.game.map_generation;
using yaga.code.game.scriptableobjects;

public class MapGenerationTests
{
    /// <summary>
    /// Generates the forest chapter's map from data/ with a fixed seed, as the world scene's
    /// generator does once the content is loaded, and reads the instantiated rooms.
    /// </summary>
    [Fact]
    public void GeneratedMapLinksEveryRoomThroughMatchingExitsWithoutOverlaps()
    {
        Random.InitState(3);
        var mapData = Resources.Load<MapData>("maps/forest");
        var pack = Resources.Load<ContentLibraryPack>("bundles/forest/forest");
        var root = new GameObject("map");
        var generator = root.AddComponent<MapGenerator>();
        generator.Generate(mapData, pack.EnvironmentAssets, pack.Quests.Quests);
        EngineLoop.Frames(300);

        var rooms = generator.State.spawnedRooms;

        Assert.Equal(8, rooms.Count);
        Assert.All(rooms, r => Assert.NotNull(r.YagaRoom));

        for (int a = 0; a < rooms.Count; a++)
        {
            for (int b = a + 1; b < rooms.Count; b++)
            {
                Assert.False(MapGenHelpers.GetRoomRect(rooms[a].Room, rooms[a].Position)
                    .Overlaps(MapGenHelpers.GetRoomRect(rooms[b].Room, rooms[b].Position)));
            }
        }

        // Every room but the first and the isolated one is reached by a road from an exit of a
        // room placed before it, and the exits at the road's two ends face each other.
        var linked = rooms.Skip(1).Where(r => r.Room.LinkType != RoomLinkType.Isolated).ToList();
        Assert.Equal(6, linked.Count);
        foreach (var room in linked)
        {
            var entrance = ExitAt(room, generator.State.spawnedRoads.Select(road => road.End));
            Assert.NotNull(entrance);
            var road = generator.State.spawnedRoads.First(r => Near(r.End, entrance.transform.position));
            var parent = rooms.Take(rooms.IndexOf(room)).Select(r => ExitAt(r, new[] {road.Start}))
                .FirstOrDefault(e => e != null);
            Assert.NotNull(parent);
            Assert.Equal(MapGenHelpers.Invert(parent.Direction), entrance.Direction);
        }

        // A long road's patches are laid along it, also between its two ends.
        for (int i = 0; i < generator.State.spawnedRoads.Count; i++)
        {
            SpawnedRoad road = generator.State.spawnedRoads[i];
            if (Vector2.Distance(road.Start, road.End) < 8) continue;
            var patches = root.GetComponentsInChildren<Transform>().First(t => t.name == "road_" + i).Cast<Transform>();
            Assert.Contains(patches, p => Vector2.Distance(p.position, road.Start) > 3 && Vector2.Distance(p.position, road.End) > 3);
        }

        Object.DestroyImmediate(root);
    }

    static RoomExit ExitAt(SpawnedRoom room, System.Collections.Generic.IEnumerable<Vector2> points) =>
        room.YagaRoom.GetComponentsInChildren<RoomExit>()
            .FirstOrDefault(e => points.Any(p => Near(p, e.transform.position)));

    static bool Near(Vector2 a, Vector2 b) => Vector2.Distance(a, b) < 0.01f;
}
