/*
 * Starts a soundtrack when the player spawns at this point, or when triggered from the editor
 * context menu. An explicit Tag is played as given. Otherwise, if UseRegionTag is set, it plays
 * the first region name from a fixed list that appears in the current map's environment tags.
 * Nothing plays when there is no game, map transition, map data or matching tag. ChangeMusic and
 * ChangeAmbience are passed through to the soundtrack player.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.events_enum;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
	[RequireComponent(typeof(SpawnPoint))]
	public class TriggerSoundtrack : YagaBehaviour
	{
		[Header("Content")]
		public string Tag;
		
		public bool UseRegionTag = true;
		
		public bool ChangeMusic = true;
		
		public bool ChangeAmbience = true;
		
		private static string[] tagsArray = new string[5];

		private static string[] regionTags = new string[]
        {
            "forest",
            "creepy_forest",
            "swamp",
            "winter",
            "farms"
        };

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);

			if(eventId == Events.PLAYER_ENTITY_SPAWNED)
			{
				this.OnSpawnPointActivated(eventArgs);
			}
		}

		[ContextMenu("Trigger Music")]
		public void TestTrigger()
		{
			this.TriggerMusicTrack();
		}

		private void OnSpawnPointActivated(YagaEventArgs eventArgs)
		{
			this.TriggerMusicTrack();
		}

		private string CheckRegionTag()
		{
			if (YagaGame.CurrentGame == null)
			{
				return null;
			}
			
			if (YagaGame.CurrentGame.MapTransition == null)
			{
				return null;
			}
			
			if (YagaGame.CurrentGame.MapTransition.CurrentMapData == null)
			{
				return null;
			}
			
			TagList tagList = YagaGame.CurrentGame.MapTransition.CurrentMapData.EnvironmentTag;
			
			// The list order decides ties: a map tagged both "swamp" and "winter" plays "swamp".
			for (int i = 0; i < regionTags.Length; ++i)
			{
				string tag = regionTags[i];
				
				if (tagList.HasTag(tag))
				{
					return tag;
				}
			}
			return null;
		}

		private void TriggerMusicTrack()
		{
			if (Globals.Instance == null)
			{
				return;
			}

			// Check for tag
			if (!string.IsNullOrEmpty(this.Tag))
			{
				// A non-empty Tag returns here, so the region lookup never runs.
				Globals.Instance.Soundtrack.PlaySoundtrack(this.Tag, this.ChangeMusic, this.ChangeAmbience);
				return;
			}
			
			// Check for region tag
			if (UseRegionTag)
			{
				string regionTag = CheckRegionTag();
				
				if (!string.IsNullOrEmpty(regionTag))
				{
					Globals.Instance.Soundtrack.PlaySoundtrack(regionTag, ChangeMusic, ChangeAmbience);
				}
			}
		}
	}
}
