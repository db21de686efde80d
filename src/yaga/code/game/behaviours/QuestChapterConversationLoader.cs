/*
 * Spawns a prefab when a level loads and picks the conversation its DialogueEncounter will run
 * from a quest's current chapter. OnUpdate consumes LevelLoaded persistent events under a
 * per-instance name, and LoadOnAwake runs the same path from Awake. MustBeActiveQuest skips
 * spawning unless QuestId is the active quest. Otherwise the first Options entry matching the
 * chapter is used. The fallback conversation is used when nothing matches or the quest has no
 * state, unless DoNotLoadOnFallback is set.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.mechanics.narrative;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;
using yaga.code.libraries;

namespace yaga.code.game.behaviours
{
	public class QuestChapterConversationLoader : YagaBehaviour
	{
		[Header("Prefab to Load")]
		public GameObject Prefab;

		[Header("Quest configs")]
		public string QuestId;
		public bool MustBeActiveQuest;
		public List<ChapterConversationData> Options;

        [Header("Fallback")]
        public bool DoNotLoadOnFallback; //doesn't load anything if it doesn't find the chapters listed in it's options
        [ConversationPopup(true)]
		public string FallbackConversationId;


        [Header("Settings")]
		public bool ParentInstance = true;
		public bool LoadOnAwake;
		public bool DestroyAfterSpawning;
		/// <summary>
		/// Includes the instance id, so each loader passes its own key to ProcessPersistentEvents.
		/// </summary>
		string UniqueName;

		[System.Serializable]
		public class ChapterConversationData
		{
			public string chapterId;
			[ConversationPopup(true)]
			public string conversationId;
		}
		void Awake()
		{
			UniqueName = "QuestChapterConversationLoader" + GetInstanceID();
			if (LoadOnAwake)
				OnLevelLoaded(null);
		}
		public override void OnUpdate()
		{
			// activeSelf checks only this object's own flag, not whether its parents are active.
			if (!gameObject.activeSelf)
				return;

			base.OnUpdate();

			if (Globals.Instance)
			{
				Globals.Instance.Events.ProcessPersistentEvents(GameplayEvents.LevelLoaded, UniqueName, OnLevelLoaded);
			}
		}
		void OnLevelLoaded(YagaEventArgs eventArgs) {
			if (MustBeActiveQuest)
			{
				if (YagaGame.CurrentGame.Narrative.CurrentActiveQuestState == null)
				{
					//nothing is active it doesn't need to spawn anything
					return;
				}
				else
				{
					if (YagaGame.CurrentGame.Narrative.CurrentActiveQuestState.QuestId != QuestId)
					{
						//another quest is active, no need to spawn
						return;
					}
				}
			}

			// With options a→X and b→Y, a quest in chapter "b" loads Y, while chapter "c" or a
			// missing quest state falls through to FallbackConversationId.
			string conversationToLoad = FallbackConversationId;
			QuestState questState = YagaGame.CurrentGame.Narrative.GetQuestState(QuestId);
            if (questState != null) {
                var currentChapter = questState.CurrentChapterId;
				foreach (var option in Options) {
                    if (option.chapterId == currentChapter) {
			            LoadPrefab(option.conversationId);
						return;
                    }
				}
            }

			if (DoNotLoadOnFallback)
				return;

            // An empty fallback id still spawns the prefab; it just leaves the prefab's
            // conversation untouched.
            LoadPrefab(FallbackConversationId);
			
		}

		void LoadPrefab(string conversationId) {
			var spawned = Prefab.Spawn(transform.position);

			// An empty id leaves the spawned prefab's conversation as authored.
			if (!string.IsNullOrEmpty(conversationId))
			{
				var convEncounter = spawned.GetComponentInChildren<DialogueEncounter>();
				convEncounter.conversation = conversationId;
			}

			if (ParentInstance)
			{
				spawned.transform.SetParent(this.transform.parent);
			}

			if (DestroyAfterSpawning)
			{
				// Once destroyed, this loader gets no further updates, so later LevelLoaded events
				// spawn nothing more.
				Destroy(gameObject);
			}
        }
	}
}
