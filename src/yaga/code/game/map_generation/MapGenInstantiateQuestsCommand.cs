/*
 * Incremental map-generation step that takes the spawned quests in order and loads each quest's
 * template prefab asynchronously. It instantiates the prefab under a shared "quests" object and
 * moves each quest room to its generated position. Execute starts one load at a time and returns
 * false until every quest is handled. The load callback advances questIndex and clears the
 * in-progress flag. Rooms with a RoomLayout get their placeholders replaced, and exterior ones
 * also get a combat blocker arena, whose visuals are filtered against state.grid.
 */
using System.Linq;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.content;
using yaga.code.game.scriptableobjects;
using yaga.code.game.user_data.data;

namespace yaga.code.game.map_generation {
	public class MapGenInstantiateQuestsCommand : IMapGenCommand {
		private readonly Transform rootTransform;
		/// <summary>
		/// Advanced only inside the load callback, never by Execute itself.
		/// </summary>
		private int questIndex;

		/// <summary>
		/// Set while a load is pending, so repeated Execute calls do not start a second load.
		/// </summary>
		private bool isAssetLoadingInProgress;
		private Transform questsRoot;

		public MapGenInstantiateQuestsCommand(Transform root) {
			rootTransform = root;
			questsRoot = null;
			isAssetLoadingInProgress = false;
		}

		private void InstantiateQuestPrefab(MapGenStateData state, QuestData questData, GameObject prefab,
			MapGenInputData input) {
			// The quests parent is created on the first call, even if that call's prefab turns out
			// to be missing.
			if (questsRoot == null) {
				var go = new GameObject("quests");
				questsRoot = go.transform;
				questsRoot.SetParent(rootTransform);
			}

			if (prefab == null) {
				YagaDebug.LogError("Quest has invalid content reference: " + questData.QuestId);
				YagaDebug.LogError("You might need to rebuild content");
				return;
			}

			var questHolder = Object.Instantiate(prefab);
			questHolder.transform.SetParent(questsRoot);

			var quest = questHolder.GetComponent<YagaQuest>();
			var rooms = questHolder.GetComponentsInChildren<YagaRoom>();

			foreach (var room in rooms) {
				// This id must match a key in spawnedRoomsById; otherwise the room is left where
				// the prefab put it.
				string actualRoomId = quest.ComputeRoomId(questData.QuestId, room);
				room.SetQuestId(questData.QuestId);

				// A missing room is logged and skipped.
				if (!state.spawnedRoomsById.ContainsKey(actualRoomId)) {
					YagaDebug.LogError("Cannot find room: " + actualRoomId);
					continue;
				}

				SpawnedRoom sroom = state.spawnedRoomsById[actualRoomId];
				room.transform.position = sroom.Position;

				var globalRoomMarginBounds = sroom.Room
					.GetRoomBounds(sroom.Position);

				// ROOM OBJECTS
				foreach (var roomObject in room.ListOfObjectsInRoom) {
					var go = Object.Instantiate(roomObject.PrefabLink);

					go.transform.position = roomObject.Position;
					go.transform.eulerAngles = roomObject.Rotation;
					go.transform.localScale = roomObject.Scale;

					// Assigning Transform.parent keeps the world position, rotation and scale just
					// set.
					go.transform.parent = questHolder.transform;
				}

				var roomLayout = room.GetComponent<RoomLayout>();
				if (roomLayout != null) {
					if (sroom.Room.IsInterior == false) {
						var blockerArenaAsset = input.environmentLibrary.GetRandomAsset("combat_blocker_arena");
						if (blockerArenaAsset == null) {
							YagaDebug.LogError("Cnnot find combat blocker arena for: " +
							                   input.mapData.EnvironmentTag);
						}

						// With a null asset, the null-conditional call skips the load after the
						// error is logged. Otherwise the arena may appear after this method
						// returns, possibly after the step has moved on.
						blockerArenaAsset?.LoadTemplateAsync(arenaPrefab => {
							if (arenaPrefab == null) return;

							var arenaGo = Object.Instantiate(
								arenaPrefab,
								sroom.Position,
								Quaternion.identity,
								room.transform);

							var arena = arenaGo.GetComponent<CombatBlockerArena>();
							arena.PreProcess(sroom.Room.Size);

							if (input.mapData.Metrics.ShowCollidingBlockers == false) {
								// Removes visual positions whose grid cell, found from room
								// position plus offset, is anything but Walkable, Empty or
								// WalkableClean. state.grid must already be filled when this
								// callback runs.
								arena.VisualsPositions.RemoveAll(vpos => {
									MapGridHelpers.WorldToGrid(
										state.mapBoundingBox,
										sroom.Position + vpos,
										out var i,
										out var j
									);

									var gridValue = state.grid[i, j];
									return gridValue != MapCellType.Walkable &&
									       gridValue != MapCellType.Empty &&
									       gridValue != MapCellType.WalkableClean;
								});
							}
						});
					}

					var placeholders = roomLayout.GetComponentsInChildren<MapGridPlaceholder>();
					foreach (var placeholder in placeholders) {
						MapObjects.InstantiatePlaceholder(
							input.environmentLibrary,
							room.transform,
							globalRoomMarginBounds,
							placeholder.Data,
							"placeholders");

						// Each placeholder is instantiated from the library before its marker
						// object is destroyed; Unity performs the destroy at the end of the frame.
						Object.Destroy(placeholder.gameObject);
					}
				}

				sroom.YagaRoom = room; // reference instantiated room in graph editor
			}
		}

		public bool Execute(MapGenStateData state, MapGenInputData input) {
			// Returns true once every quest is handled, and at once when there are none.
			if (questIndex >= state.spawnedQuests.Count) {
				return true;
			}

			var currentQuest = state.spawnedQuests[questIndex];
			if (!isAssetLoadingInProgress) {
				isAssetLoadingInProgress = true;

				// If the callback runs synchronously, the index advances before this call returns
				// false; the next call then picks up the following quest.
				ContentLibrary.LoadTemplateAsync(currentQuest.PackId, currentQuest.TemplatePath,
					template => {
						InstantiateQuestPrefab(state, currentQuest, template, input);
						questIndex++;
						isAssetLoadingInProgress = false;
					});
			}

			return false;
		}

		/// <summary>
		/// Draws the rooms belonging to the quest now being loaded in red.
		/// </summary>
		public void Visualize(MapGenStateData state, MapGenInputData input) {
			if (questIndex >= state.spawnedQuests.Count) {
				return;
			}

			var quest = state.spawnedQuests[questIndex];

			foreach (var room in state.spawnedRooms) {
				if (room.Room.ParentQuestId == quest.QuestId) {
					MapGeneratorDebug.DrawRoomGizmos(room, Color.red);
				}
			}
		}
	}
}
