/*
 * Map-generation step that places one room, either on a ring outside the map or attached to an
 * open exit of an already spawned room. Execute picks candidate exits by placement mode and
 * shuffles them. It takes the first exit whose direction the room can match and where a random
 * position overlaps no spawned room. The room's other exits then become open exits that inherit
 * the parent's root-room ids, and a road joins the parent exit to the new entrance. The open
 * exits, the spawned rooms and the critical-path counter live in the shared MapGenStateData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.map_generation {
	/// <summary>
	/// Each instance places exactly one room; the constructor sets all three public fields.
	/// </summary>
	public class MapGenBuildRoomCommand : IMapGenCommand {
		public RoomData room;
		public RoomPlacementMode placementMode;
		public string sectionId;

		public MapGenBuildRoomCommand(RoomData room, RoomPlacementMode placementMode, string sectionId) {
			this.room = room;
			this.placementMode = placementMode;
			this.sectionId = sectionId;
		}

		/// <summary>
		/// BuildChain keeps open exits on the current critical-path index. AddLeaf keeps exits in
		/// the same section whose index fits the room's link type relative to its parent room. Any
		/// other mode returns an empty list.
		/// </summary>
		private List<MapGenRoomExit> GetCandidateExits(MapGenStateData state) {
			var candidates = new List<MapGenRoomExit>();

			switch (placementMode) {
				case RoomPlacementMode.BuildChain: {
					var candidatesCriticalOnly = new List<MapGenRoomExit>();
					foreach (var exit in state.availableExits) {
						if (exit.CriticalPathIndex == state.currentCriticalPathIndex) {
							candidates.Add(exit);
							if (exit.ExitData.Type == ExitType.CriticalExit) {
								candidatesCriticalOnly.Add(exit);
							}
						}
					}

					// Critical exits take priority: if at least one matched, the other matches are
					// dropped; otherwise any exit at this index is allowed.
					if (candidatesCriticalOnly.Count != 0) {
						candidates.Clear();
						candidates.AddRange(candidatesCriticalOnly);
					}

					break;
				}

				case RoomPlacementMode.AddLeaf: {
					// Finds parent critical path index
					int actualParentIndex = -1;
					// No break, so the last spawned room with id LinkParentId decides; -1 remains
					// when the parent has not been spawned.
					foreach (var sroom in state.spawnedRooms) {
						if (sroom.Room.RoomId == room.LinkParentId) {
							actualParentIndex = sroom.CriticalPathIndex;
						}
					}

					// Only an error is logged; the search still runs with -1, so Before accepts
					// only indices below -1, Branch needs index -1, and After accepts anything at
					// -1 or above.
					if (actualParentIndex == -1) {
						if (room.LinkType == RoomLinkType.Branch || room.LinkType == RoomLinkType.Before ||
						    room.LinkType == RoomLinkType.After) {
							YagaDebug.LogError("Room doesn't have parent link set up!: " + room.RoomId);
						}
					}

					foreach (var exit in state.availableExits) {
						// Outside of same section
						if (exit.sectionId != sectionId)
							continue;

						bool criticalPathMatch = false;
						// Isolated and Root accept any exit in the section; a link type not listed
						// leaves the match false.
						switch (room.LinkType) {
							case RoomLinkType.Isolated:
								criticalPathMatch = true;
								break;
							
							case RoomLinkType.Root:
								criticalPathMatch = true;
								break;
							
							// Match critical paths exits that are earlier than parent index;
							case RoomLinkType.Before:
								criticalPathMatch = exit.CriticalPathIndex < actualParentIndex;
								break;

							// Match exits that are on current critical path and are exact child of current parent
							case RoomLinkType.Branch:
								// Example: the parent P is at index 2. An exit at index 2 whose
								// RootRoomsIds contains P, because it descends from P, matches. An
								// exit at index 2 from a chain that does not pass through P is
								// rejected.
								criticalPathMatch = exit.CriticalPathIndex == actualParentIndex &&
								                    exit.RootRoomsIds.Contains(room.LinkParentId);
								break;

							// Match critical paths exits that are on critical path same or later than parent index
							case RoomLinkType.After:
								criticalPathMatch = exit.CriticalPathIndex >= actualParentIndex;
								break;
						}

						if (criticalPathMatch) {
							candidates.Add(exit);
						}
					}

					break;
				}
			}

			return candidates;
		}

		// Exit is valid if it has secondary exit which can be used to match it with placed room
		private bool ExitFitsRoom(SpawnedRoom room, MapGenRoomExit exit) {
			var matchingDir = MapGenHelpers.Invert(exit.ExitData.Direction);
			foreach (var newRoomExit in room.Room.Exits) {
				// The new room's critical-type exits are never accepted as the matching side.
				if (newRoomExit.Direction == matchingDir && newRoomExit.Type != ExitType.CriticalExit) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Tries up to 20 random positions next to the exit. Only the candidate rect is grown by
		/// RoomOverlapDistance; spawned rooms use their plain rects. Position is written only on
		/// success, and false is returned after 20 misses.
		/// </summary>
		private bool TryPlaceRoom(MapGenStateData state, SpawnedRoom room, MapGenRoomExit exit) {
			const int retryAmount = 20;

			for (int i = 0; i < retryAmount; i++) {
				Vector2 randomPos = MapGenHelpers.GetRandomizedRoomPosition(room.Room, exit, state);
				Rect randomRoomRect =
					MapGenHelpers.GetRoomRect(room.Room, randomPos, state.metrics.RoomOverlapDistance);

				bool overlaps = false;
				foreach (var spawned in state.spawnedRooms) {
					Rect spawnRect = MapGenHelpers.GetRoomRect(spawned.Room, spawned.Position);
					overlaps |= randomRoomRect.Overlaps(spawnRect);
				}

				if (overlaps == false) {
					room.Position = randomPos;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Draws every open exit in white, then redraws the candidates in green on top.
		/// </summary>
		public void Visualize(MapGenStateData state, MapGenInputData input) {
			var candidates = GetCandidateExits(state);
			foreach (var exit in state.availableExits) {
				MapGeneratorDebug.DrawExit(exit, Color.white);
			}

			foreach (var exit in candidates) {
				MapGeneratorDebug.DrawExit(exit, Color.green);
			}
		}

		/// <summary>
		/// Spreads isolated rooms evenly around a circle centred on the map bounding box. The
		/// radius is the box's half-diagonal plus half the room's diagonal. Example: index 1 of 4
		/// gives an angle of π/2, straight up along +y. These rooms add no exits and no road.
		/// </summary>
		private void PlaceIsolatedRoom(MapGenStateData state) {
			var placedRoom = new SpawnedRoom();
			placedRoom.Room = room;
			placedRoom.CriticalPathIndex = 0;
			placedRoom.Entrance = Direction.None;

			float distance = state.mapBoundingBox.extents.magnitude + room.Size.magnitude * 0.5f;
			float rad = state.currentIsolatedRoomIndex / (float) state.isolatedRoomsCount * Mathf.PI * 2f;
			var dir = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
			placedRoom.Position = (Vector2) state.mapBoundingBox.center + dir * distance;

			state.AddSpawnedRoom(placedRoom, placementMode);
		}

		public bool Execute(MapGenStateData state, MapGenInputData input) {
			if (placementMode == RoomPlacementMode.Isolated) {
				PlaceIsolatedRoom(state);
				return true;
			}

			var placedRoom = new SpawnedRoom();
			placedRoom.Room = room;

			MapGenRoomExit parentExit = null;
			// The first room gets a parent exit built from NullExit with no parent room, no root
			// ids and index 0; its Position is not set here.
			if (state.spawnedRooms.Count == 0) {
				placedRoom.CriticalPathIndex = 0;

				parentExit = new MapGenRoomExit();
				parentExit.ExitData = RoomExitData.NullExit;
				parentExit.ParentRoom = null;
				parentExit.RootRoomsIds = new HashSet<string>();
				parentExit.CriticalPathIndex = 0;
			}
			else {
				var candidates = GetCandidateExits(state);
				if (candidates.Count > 0) {
					// The shuffled order makes the choice random among fitting exits. The winning
					// exit is removed from the open exits so no other room can attach there.
					MapGenHelpers.ShuffleList(candidates, state);

					for (int i = 0; i < candidates.Count; i++) {
						MapGenRoomExit exit = candidates[i];
						if (ExitFitsRoom(placedRoom, exit) && TryPlaceRoom(state, placedRoom, exit)) {
							parentExit = candidates[i];
							state.availableExits.Remove(parentExit);
							break;
						}
					}

					if (parentExit == null) {
						// Reached when candidates exist but each one either has no matching
						// direction or found no free spot in 20 tries; this aborts generation.
						throw new Exception("Can't place room, panic! " + room.RoomId);
					}
				}
				else {
					// With no candidates, the room hangs from a NullExit parent exit at index 0
					// and TryPlaceRoom is never called.
					parentExit = new MapGenRoomExit();
					parentExit.ExitData = RoomExitData.NullExit;
					parentExit.ParentRoom = null;
					parentExit.RootRoomsIds = new HashSet<string>();
					parentExit.CriticalPathIndex = 0;
				}
			}

			// Each BuildChain room advances the shared index, so from 0 chain rooms get 1, 2, 3
			// and so on. Other modes inherit the index of the exit they attach to.
			if (placementMode == RoomPlacementMode.BuildChain) {
				state.currentCriticalPathIndex++;
				placedRoom.CriticalPathIndex = state.currentCriticalPathIndex;
			}
			else {
				placedRoom.CriticalPathIndex = parentExit.CriticalPathIndex;
			}

			// The entrance faces opposite to the parent exit's direction.
			placedRoom.Entrance = MapGenHelpers.Invert(parentExit.ExitData.Direction);

			// Every exit facing the entrance direction is skipped. Each remaining exit copies the
			// parent's RootRoomsIds and adds this room, so it carries its whole ancestry, which
			// Branch matching reads.
			foreach (var newParentExit in room.Exits) {
				if (newParentExit.Direction == placedRoom.Entrance) {
					continue;
				}

				var newExit = new MapGenRoomExit();
				newExit.sectionId = sectionId;
				newExit.ExitData = newParentExit;
				newExit.ParentRoom = placedRoom;
				newExit.RootRoomsIds = new HashSet<string>(parentExit.RootRoomsIds);
				newExit.RootRoomsIds.Add(room.RoomId);
				newExit.CriticalPathIndex = placedRoom.CriticalPathIndex;
				state.availableExits.Add(newExit);
			}

			// The road starts at the parent exit position and ends at the new room's entrance
			// point.
			Vector2 exitPos = MapGenHelpers.ComputeExitPosition(parentExit);
			Vector2 exitOffset = MapGenHelpers.ComputeExitOffset(placedRoom.Room, placedRoom.Entrance);
			Vector2 newExitPos = placedRoom.Position + exitOffset;

			var placedRoad = new SpawnedRoad();
			placedRoad.Start = exitPos;
			if (parentExit.ParentRoom != null) {
				placedRoad.StartRoomCenter = parentExit.ParentRoom.Position;
			}
			else {
				// With no parent room, the road's start centre is the world origin.
				placedRoad.StartRoomCenter = Vector2.zero;
			}
			placedRoad.End = newExitPos;
			placedRoad.EndRoomCenter = placedRoom.Position;

			state.AddSpawnedRoad(placedRoad);
			state.AddSpawnedRoom(placedRoom, placementMode);
			return true;
		}
	}
}
