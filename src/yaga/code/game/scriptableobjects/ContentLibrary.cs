/*
 * Gathers the game's content into one asset. Static libraries are assigned in the inspector, while
 * the resource, quest, creature and environment libraries are built at runtime by LoadContent.
 * LoadContent is a coroutine that creates empty runtime libraries, then merges the
 * ContentLibraryPack of each name in AssetPacks, one pack at a time in list order. After that it
 * preloads combat move, damager and weapon sprite assets, and has each combat move preload its
 * VFXs, before it marks the load as done. A static cache shared by all instances keeps the
 * templates fetched by LoadTemplateAsync.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat.datatypes;
using yaga.code.game.items;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.utils;

namespace yaga.code.game.scriptableobjects
{
    [Serializable]
    public class ContentLibrary : ScriptableObject
    {
		#region Static Data

        [Header("Static Data")]

        public ItemsLibrary Items;

		public BuffsLibrary Buffs;

		public PersonalCharmsLibrary PersonalCharms;

		public WorldCharmsLibrary WorldCharms;

		public EnhancementsLibrary Enhancements;
		
		public WeaponsLibrary Weapons;

		public PersonalityLibrary PersonalityLibrary;

        public DialogueIconsLibrary DialogueIconLibrary;

		public LootConfigLibrary LootConfigs;
		
		public VideoLibrary Cutscenes;
        #endregion
        #region Resources Libraries

		/// <summary>
		/// Runtime libraries are properties with private setters, so Unity does not serialize them;
		/// they stay null until LoadContent creates them, and they are filled only from asset
		/// packs.
		/// </summary>
		public SpritesLibrary NarrativeIconSprites { get; private set; }

		public SpritesLibrary WeaponSprites { get; private set; }

		public CombatMovesLibrary CombatMoves { get; private set; }

		public DamagersLibrary Damagers { get; private set; }

		#endregion

		#region yagaContent Libraries

		public QuestLibrary Quests { get; private set; }

		public YagaAssetsLibrary Creatures { get; private set; }

		public List<EnvironmentAssetsLibrary> Environments { get; private set; }

		#endregion

		#region Additional Libraries

        /// <summary>
        /// Each name here must be a bundle that holds a ContentLibraryPack asset with the same
        /// name, because LoadFromAssetPack loads the pack by that name.
        /// </summary>
        [Header("Additional Libraries")]
        public List<string> AssetPacks;

        #endregion

        /// <summary>
        /// Guard flags for LoadContent: while a load is running or after it has finished, a further
        /// call ends at once and does not wait for the running load.
        /// </summary>
        private bool isContentLoaded = false;

        private bool isContentLoading = false;

        private float fakeLoadTimer;

		/// <summary>
		/// Template cache keyed by pack id and template path; it is shared by every ContentLibrary
		/// and created on first use.
		/// </summary>
		private static Dictionary<string, GameObject> cachedObjects;

		public static ContentLibrary GetDefaultLibrary()
		{
			return null;
		}

		public IEnumerator LoadContent()
		{
			if (this.isContentLoaded || this.isContentLoading)
			{
				yield break;
			}

			this.isContentLoaded = false;
			this.isContentLoading = true;
			this.fakeLoadTimer = 0;

			// Every runtime library must exist before packs are merged, since LoadFromAssetPack
			// copies into them without null checks.
			if (this.NarrativeIconSprites == null)
			{
				this.NarrativeIconSprites = new SpritesLibrary();
			}

			if (this.WeaponSprites == null)
			{
				this.WeaponSprites = new SpritesLibrary();
			}

			if (this.CombatMoves == null)
			{
				this.CombatMoves = new CombatMovesLibrary();
			}

			if (this.Damagers == null)
			{
				this.Damagers = new DamagersLibrary();
			}

			if (this.Quests == null)
			{
				this.Quests = new QuestLibrary();
			}

			if (this.Creatures == null)
			{
				this.Creatures = new YagaAssetsLibrary();
			}

			if (this.Environments == null)
			{
				this.Environments = new List<EnvironmentAssetsLibrary>();
			}
			
			// Packs load strictly one after another; each later pack merges into the same
			// libraries and appends its environments after the earlier ones, which sets the search
			// order of GetEnvironmentLibrary.
			foreach (var pack in this.AssetPacks)
			{
				yield return this.LoadFromAssetPack(pack);
			}

			// Preloading starts only after every pack is merged, so it covers the assets from all
			// packs.
			yield return this.PreloadAssets();
			
			this.PoolAssets();

			// The flags are set last, so IsContentLoaded reports true only after pooling has
			// finished.
			this.isContentLoading = false;
			this.isContentLoaded = true;
		}

        IEnumerator PreloadAssets()
        {
			if (this.CombatMoves != null)
			{
				yield return this.CombatMoves.PreloadAssets();
			}
			
			if (this.Damagers != null)
			{
				yield return this.Damagers.PreloadAssets();
			}

			if (this.WeaponSprites != null)
			{
				yield return this.WeaponSprites.PreloadAssets();
			}
        }

        /// <summary>
        /// Fetches each combat move again by its Id and has it preload its VFXs; this relies on
        /// LoadContent having created CombatMoves.
        /// </summary>
        void PoolAssets()
        {
	        foreach (var combatMove in this.CombatMoves.Items)
	        {
		        var cm = this.CombatMoves.GetById(combatMove.Id);
		        cm.PreLoadVFXs();
	        }
        }

        public bool IsContentLoaded()
        {
            return this.isContentLoaded;
        }

        public bool IsContentLoading()
        {
            return this.isContentLoading;
        }
        
		/// <summary>
		/// Returns the first environment library, in pack load order, whose tags include all of the
		/// given tags, or null when none does.
		/// </summary>
		public EnvironmentAssetsLibrary GetEnvironmentLibrary(TagList tags)
		{
			foreach (var lib in Environments)
			{
				if (lib.environmentTags.HasAll(tags))
				{
					return lib;
				}
			}
			return null;
		}

        /// <summary>
        /// Polls once per frame until asset bundles are initialized and the named bundle is loaded,
        /// then loads its pack and merges it into this library.
        /// </summary>
        IEnumerator LoadFromAssetPack(string pack)
        {
            // Load ContentLibraryPack
            while (!MandatoryPrefabsHandler.AssetBundlesInitialized)
            {
                yield return null;
            }
            string error = null;
            // The bundle is requested only when it is not already loaded; the loop below then
            // waits frame by frame until it is available.
            if (AssetBundleManager.GetLoadedAssetBundle(pack, ref error) == null)
            {
                AssetBundleManager.LoadAssetBundle(pack);
            }
            
            while (AssetBundleManager.GetLoadedAssetBundle(pack, ref error) == null)
            {
                yield return null;
            }
            
            // The asset name equals the bundle name; for example, pack "core" loads the
            // ContentLibraryPack asset named "core" from bundle "core".
            var abOperation = AssetBundleManager.LoadAssetAsync(pack, pack, typeof(ContentLibraryPack));
            yield return abOperation;
            var libraryPack = abOperation.GetAsset<ContentLibraryPack>();

			// Resource libraries get the pack name along with the data, while the quest and
			// creature libraries are copied without it.
			this.NarrativeIconSprites.CopyFrom(libraryPack.NarrativeIconSprites, pack);

			this.WeaponSprites.CopyFrom(libraryPack.WeaponSprites, pack);

			this.CombatMoves.CopyFrom(libraryPack.CombatMoves, pack);

			this.Damagers.CopyFrom(libraryPack.Damagers, pack);

			this.Quests.CopyFrom(libraryPack.Quests);

			this.Creatures.CopyFrom(libraryPack.Creatures);

			// A pack may carry no environment set; only non-null ones are appended.
			if (libraryPack.EnvironmentAssets != null)
			{
				this.Environments.Add(libraryPack.EnvironmentAssets);
			}
        }

		/// <summary>
		/// Clears the static libraries plus the combat move, damager and sprite libraries; quests,
		/// creatures and environments are left as they are.
		/// </summary>
		public void ClearLibraries()
		{
			this.Buffs.ClearList();

			this.Items.ClearList();

			this.PersonalCharms.ClearList();

			this.WorldCharms.ClearList();

			this.Enhancements.ClearList();

			this.Weapons.ClearList();

			this.CombatMoves.ClearList();

			this.Damagers.ClearList();

			this.WeaponSprites.ClearList();

			this.PersonalityLibrary.ClearList();

			this.DialogueIconLibrary.ClearList();
			
            this.LootConfigs.ClearList();

			this.NarrativeIconSprites.ClearList();
            
            this.Cutscenes.ClearList();
		}
		
		/// <summary>
		/// Rebuilds only the inspector-assigned static libraries; the runtime libraries filled from
		/// packs are not rebuilt here.
		/// </summary>
		public void RebuildLibraries()
		{
			this.Buffs.RebuildList();

			this.Items.RebuildList();

			this.PersonalCharms.RebuildList();

			this.WorldCharms.RebuildList();

			this.Enhancements.RebuildList();

			this.Weapons.RebuildList();

			this.PersonalityLibrary.RebuildList();

			this.DialogueIconLibrary.RebuildList();
			
			this.LootConfigs.RebuildList();
            
            this.Cutscenes.RebuildList();
		}

		/// <summary>
		/// Returns a cached template synchronously, or starts an async bundle load. For example,
		/// packId "core" with templatePath "rooms/Hall.prefab" gives the key
		/// "core_rooms/Hall.prefab", while the bundle asset is looked up by its file name
		/// "Hall.prefab" alone.
		/// </summary>
		public static void LoadTemplateAsync(string packId, string templatePath, Action<GameObject> onLoadedTemplate)
		{
			var key = packId + "_" + templatePath;
			if (cachedObjects == null)
			{
				cachedObjects = new Dictionary<string, GameObject>();
			}
			if (cachedObjects.TryGetValue(key, out var cachedObject))
			{
				onLoadedTemplate?.Invoke(cachedObject);
				return;
			}
			var request = AssetBundleManager.LoadAssetAsync(packId, Path.GetFileName(templatePath), typeof(GameObject));
            // Two calls for the same key made before completion each start a load; the first one
            // to finish fills the cache, the ContainsKey check stops Add from throwing on a
            // duplicate key, and each caller still receives its own loaded object.
            request.completed += res =>
			{
				var obj = request.GetAsset<GameObject>();
				if (!cachedObjects.ContainsKey(key))
				{
					cachedObjects.Add(key, obj);
				}
				onLoadedTemplate?.Invoke(obj);
			};
		}

		public static void ClearTemplateCache()
		{
			cachedObjects?.Clear();
		}
    }

	/// <summary>
	/// Content held in one asset bundle and merged into ContentLibrary by LoadFromAssetPack; its
	/// ClearLibraries clears only the four resource libraries.
	/// </summary>
	[Serializable]
	[CreateAssetMenu(fileName = "ContentLibraryPack")]
	public class ContentLibraryPack : ScriptableObject
	{
		public string packId;

		#region Resource Assets

		[Header("Resources Assets")]
		public SpritesLibrary NarrativeIconSprites;

		public SpritesLibrary WeaponSprites;

		public CombatMovesLibrary CombatMoves;

		public DamagersLibrary Damagers;

		#endregion

		#region YagaContent Assets

		[Header("YagaContent Assets")]
		public QuestLibrary Quests;

		public YagaAssetsLibrary Creatures;

		public EnvironmentAssetsLibrary EnvironmentAssets;

		#endregion

		public void ClearLibraries()
		{
			this.CombatMoves.ClearList();

			this.Damagers.ClearList();

			this.WeaponSprites.ClearList();

			this.NarrativeIconSprites.ClearList();
		}
	}
}
