using System;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.gameplay;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// Generates the level in the world scene: once the content is loaded it picks the quests of
	/// each section of the map that the current map transition names, lines up the commands that
	/// place their rooms and build the map's objects, runs one command step a frame, and posts
	/// LevelGenerationCompleted when the last command is done. Its transform is the map's root and
	/// stands at the world origin.
	/// </summary>
	public class MapGenerator : MonoBehaviour {
		private MapGenStateData state;
		private MapGenInputData input;
		private List<IMapGenCommand> commands;
		private int commandIndex;

		/// <summary>
		/// Isolated rooms are placed after all the others, on a ring outside the finished map.
		/// </summary>
		private List<IMapGenCommand> isolatedRoomCommands;
		private List<QuestData> availableQuests;

		public MapGenStateData State => state;

		void Update() {
			if (commands == null) {
				if (Globals.Content == null || !Globals.Content.IsContentLoaded()) {
					return;
				}

				var mapData = YagaGame.CurrentGame.MapTransition.CurrentMapData;
				Generate(mapData, Globals.Content.GetEnvironmentLibrary(mapData.EnvironmentTag),
					Globals.Content.Quests.Quests);
			}

			if (commandIndex == commands.Count) {
				return;
			}

			bool isStepDone;
			try {
				isStepDone = commands[commandIndex].Execute(state, input);
			}
			catch (Exception e) when (commands[commandIndex] is MapGenBuildRoomCommand) {
				// A room with no free exit to fit leaves the layout stuck; nothing is spawned
				// before the layout ends, so it starts again from the next draw of the random.
				YagaDebug.LogWarning("Map generation: " + e.Message + ", starting the layout again");
				Generate(input.mapData, input.environmentLibrary, availableQuests);
				return;
			}

			if (isStepDone) {
				commandIndex++;
				if (commandIndex == commands.Count) {
					CompleteGeneration();
				}
			}
		}

		/// <summary>
		/// Picks the quests and lines up the commands; the steps run from the next frame. The
		/// layout draws on its own random source, seeded here from the engine's, so other scripts'
		/// draws during the following frames do not change it.
		/// </summary>
		public void Generate(MapData mapData, EnvironmentAssetsLibrary environmentLibrary, List<QuestData> quests) {
			input = new MapGenInputData {mapData = mapData, environmentLibrary = environmentLibrary};
			state = new MapGenStateData {
				metrics = mapData.Metrics,
				random = new System.Random(UnityEngine.Random.Range(int.MinValue, int.MaxValue))
			};
			commands = new List<IMapGenCommand>();
			commandIndex = 0;
			isolatedRoomCommands = new List<IMapGenCommand>();
			availableQuests = quests;

			foreach (var section in mapData.Sections) {
				AddSection(mapData, section);
			}

			state.isolatedRoomsCount = isolatedRoomCommands.Count;
			commands.AddRange(isolatedRoomCommands);
			commands.Add(new MapGenInstantiateFloorsCommand(transform));
			commands.Add(new MapGenInstantiateRoadsCommand(transform));
			commands.Add(new MapGenInstantiateBordersCommand(transform));
			commands.Add(new MapGenInstantiateQuestsCommand(transform));
			commands.Add(new MapGenAddCameraRegionCommand(transform));
		}

		/// <summary>
		/// The critical path runs through fillers up to the main quest and on past it, and only
		/// then do the other rooms of its quests hang off it; then the secondary quests and more
		/// fillers hang off the section until it holds MaxRoomsCount rooms or no filler is left.
		/// </summary>
		private void AddSection(MapData mapData, MapData.MapSection section) {
			int roomsCount = 0;
			var criticalPathLeaves = new List<IMapGenCommand>();
			for (int i = 0; i < section.CriticalPathLengthBefore; i++) {
				roomsCount += AddQuest(PickFillerQuest(mapData, section), RoomPlacementMode.BuildChain, section,
					criticalPathLeaves);
			}

			var mainQuest = PickQuest(mapData, section.MainQuest);
			if (mainQuest == null) {
				YagaDebug.LogError("No main quest for section " + section + ": " + section.MainQuest);
			}

			roomsCount += AddQuest(mainQuest, RoomPlacementMode.BuildChain, section, criticalPathLeaves);

			for (int i = 0; i < section.CriticalPathLengthAfter; i++) {
				roomsCount += AddQuest(PickFillerQuest(mapData, section), RoomPlacementMode.BuildChain, section,
					criticalPathLeaves);
			}

			commands.AddRange(criticalPathLeaves);

			foreach (var tags in section.SecondaryQuests) {
				roomsCount += AddQuest(PickQuest(mapData, tags), RoomPlacementMode.AddLeaf, section, commands);
			}

			while (roomsCount < section.MaxRoomsCount) {
				var filler = PickFillerQuest(mapData, section);
				if (filler == null) {
					break;
				}

				roomsCount += AddQuest(filler, RoomPlacementMode.AddLeaf, section, commands);
			}
		}

		/// <summary>
		/// Lines up the quest's rooms in their listed order, parents before the rooms linked to
		/// them: the root room is placed in the given mode, isolated rooms apart, and the rest,
		/// which hang off their parent, go to leafCommands. Returns the number of rooms.
		/// </summary>
		private int AddQuest(QuestData quest, RoomPlacementMode rootPlacementMode, MapData.MapSection section,
			List<IMapGenCommand> leafCommands) {
			if (quest == null) {
				return 0;
			}

			state.spawnedQuests.Add(quest);
			foreach (var room in quest.Rooms) {
				if (room.LinkType == RoomLinkType.Isolated) {
					isolatedRoomCommands.Add(new MapGenBuildRoomCommand(room, RoomPlacementMode.Isolated,
						section.SectionId));
				}
				else if (room.LinkType == RoomLinkType.Root) {
					commands.Add(new MapGenBuildRoomCommand(room, rootPlacementMode, section.SectionId));
				}
				else {
					leafCommands.Add(new MapGenBuildRoomCommand(room, RoomPlacementMode.AddLeaf, section.SectionId));
				}
			}

			return quest.Rooms.Count;
		}

		/// <summary>
		/// A quest not placed yet that has all the tags, and the map's environment tag unless the
		/// map ignores it; null when none has.
		/// </summary>
		private QuestData PickQuest(MapData mapData, TagList tags) {
			var candidates = GetCandidateQuests(mapData, tags);
			return candidates.Count > 0 ? candidates[state.random.Next(candidates.Count)] : null;
		}

		/// <summary>
		/// Picks one of the section's filler tag lists in proportion to its weight, among the lists
		/// that still have a quest, then a quest of that list.
		/// </summary>
		private QuestData PickFillerQuest(MapData mapData, MapData.MapSection section) {
			float totalWeight = 0f;
			var weightedCandidates = new List<KeyValuePair<float, List<QuestData>>>();
			foreach (var tags in section.FillerQuests) {
				var candidates = GetCandidateQuests(mapData, tags);
				if (candidates.Count > 0) {
					totalWeight += tags.Weight;
					weightedCandidates.Add(new KeyValuePair<float, List<QuestData>>(tags.Weight, candidates));
				}
			}

			float roll = (float) state.random.NextDouble() * totalWeight;
			for (int i = 0; i < weightedCandidates.Count; i++) {
				roll -= weightedCandidates[i].Key;
				if (roll < 0f || i == weightedCandidates.Count - 1) {
					var candidates = weightedCandidates[i].Value;
					return candidates[state.random.Next(candidates.Count)];
				}
			}

			return null;
		}

		private List<QuestData> GetCandidateQuests(MapData mapData, TagList tags) {
			var requiredTags = mapData.IgnoreEnvironmentTag ? tags : tags.Union(mapData.EnvironmentTag);
			var candidates = new List<QuestData>();
			foreach (var quest in availableQuests) {
				if (quest.Tags.HasAll(requiredTags) && !state.spawnedQuests.Contains(quest)) {
					candidates.Add(quest);
				}
			}

			return candidates;
		}

		private void CompleteGeneration() {
			foreach (var room in state.spawnedRooms) {
				YagaDebug.Log("Map generation: room " + room.Room.RoomId + " placed at " + room.Position);
			}

			YagaDebug.Log("Map generation: " + state.spawnedRooms.Count + " rooms, " + state.spawnedRoads.Count +
			              " roads, level bounds " + state.mapBoundingBox);

			if (Globals.Instance != null) {
				Globals.Instance.Events.PostPersistentEvent(SystemEvents.LevelGenerationCompleted,
					new LevelGenerationCompletedEventArgs {
						SpawnedRooms = state.spawnedRooms,
						LevelBounds = state.mapBoundingBox
					});
			}
		}
	}
}
