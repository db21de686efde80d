/*
 * Scene singleton that holds the game's shared data and services. Awake keeps the first instance
 * and destroys later ones, clones each assigned data asset into a runtime copy, caches sibling
 * components and tagged cameras, and pre-pools two prefabs. Other code reaches these through
 * Instance or the static Content and RoutinesHolder accessors. Update keeps asking the content
 * library to load until it reports itself loaded or loading, and value ramps over time run as
 * coroutines on this object.
 */
using System;
using System.Collections;
using com.dorvino.util;
using Entitas;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.gameplay;
using yaga.code.game.scriptableobjects;
using UnityEngine;
using UnityEngine.Serialization;
using Com.LuisPedroFonseca.ProCamera2D;
using yaga.code.engine.audio;
using yaga.code.game.entitysystems;
using yaga.code.game.scriptable_objects.narrative;
using yaga.code.game.user_data.data;

namespace yaga.code.game.utils
{
    public class Globals : MonoBehaviour
    {
        /// <summary>
        /// Each asset has two fields: the serialized reference to the asset, and a hidden public
        /// field that Awake fills with an Instantiate copy, so runtime changes land on the copy and
        /// not on the asset.
        /// </summary>
        [FormerlySerializedAs("ContentLibrary")]
        [Header("Drag Content Library SO here")]
        [SerializeField] private ContentLibrary contentLibraryPrefab;
        
        [HideInInspector] public ContentLibrary ContentLibrary;
        
        [FormerlySerializedAs("GameFeelTweakables")]
        [SerializeField, Header("Drag Tweakables Here")]
        private GameFeelTweakables gameFeelTweakablesPrefab;

        [HideInInspector] public GameFeelTweakables GameFeelTweakables;
        
        [SerializeField, FormerlySerializedAs("PromptAssetsLibrary"), Header("Drag prompt_assets_library here")]
        private PromptAssetsLibrary promptAssetsLibraryPrefab;
        
        [HideInInspector] public PromptAssetsLibrary PromptAssetsLibrary;

        [FormerlySerializedAs("UIPrefabsLibrary")]
        [SerializeField, Header("Drag UI Prefabs Library Here")]
        private UIPrefabsLibrary uiPrefabsLibraryPrefab;
        
        [HideInInspector] public UIPrefabsLibrary UIPrefabsLibrary;

        [Header("Death Screen Options")]
        [FormerlySerializedAs("DeathOptionsData")]
        [SerializeField]
        private DeathOptionsData deathOptionsDataPrefab;
        
        [HideInInspector] public DeathOptionsData DeathOptionsData;

        [SerializeField, Header("Personality Charms"), FormerlySerializedAs("PersonalitiesCharmsData")]
        private PersonalitiesCharmsData personalitiesCharmsDataPrefab;
        
        [HideInInspector] public PersonalitiesCharmsData PersonalitiesCharmsData;

        [FormerlySerializedAs("CostIconData")]
        [SerializeField, Header("Dialogue Cost Icons")]
        private CostIconData costIconDataPrefab;
        
        [HideInInspector] public CostIconData CostIconData;
        
        [HideInInspector] public PostProcessingEffects PostProcEffects;
        [HideInInspector] public YagaBusSystem Events;
        public readonly EventIndexModule EventIndexModule = new EventIndexModule();
        [HideInInspector] public Camera MainCamera;
        [HideInInspector] public Camera InGameCamera;
        [HideInInspector] public Camera UICamera;
        [HideInInspector] public EntityStore EntityStore;
        [HideInInspector] public TargetSelection TargetSelection;
        [HideInInspector] public SoundtrackUtils Soundtrack;

        public static bool NewLevelLoaded = false;

        [HideInInspector] public string PreviousScene;        

        [HideInInspector] public GameState CurentGameState;
        [HideInInspector] public GameActions GameActions;
        [HideInInspector] public TradeAnimationsStackController TradeAnimationsStackController;

        [HideInInspector] public PositionSelectionSystem PositionSelectionSystem;

        private static bool fairPlayChecked;

        /// <summary>
        /// Assigned only in Awake, after the asset copies are made, so Instance and Content return
        /// null before the first Awake.
        /// </summary>
        private static Globals _uniqueInstance;

        public static Globals Instance
        {
            get { return _uniqueInstance; }
        }

        /// <summary>
        /// Looked up on each access; null if MainCamera carries no YagaCameraTransition.
        /// </summary>
        public YagaCameraTransition CameraTransitions => MainCamera.GetComponent<YagaCameraTransition>();
        
        /// <summary>
        /// Unity's bool conversion on Instance also makes this return null once the singleton
        /// object is destroyed.
        /// </summary>
        public static ContentLibrary Content => Instance ? Instance.ContentLibrary : null;
        
        private static CoroutineHolder routinesHolder = null;

        /// <summary>
        /// Created on first use: reuses a scene object named routines_holder or makes one, adds a
        /// CoroutineHolder if it lacks one, and marks it DontDestroyOnLoad so the object survives
        /// scene loads. The result is cached in a static field, so later calls skip the search.
        /// </summary>
        public static CoroutineHolder RoutinesHolder
        {
            get
            {
                if (routinesHolder == null)
                {
                    var go = GameObject.Find("routines_holder");
                    if (go == null)
                    {
                        go = new GameObject("routines_holder");
                    }

                    routinesHolder = go.GetComponent<CoroutineHolder>();
                    if (routinesHolder == null)
                    {
                        routinesHolder = go.AddComponent<CoroutineHolder>();
                    }

                    DontDestroyOnLoad(go);
                }

                return routinesHolder;
            }
        }

        public void Awake()
        {
            // A second Globals destroys its whole GameObject and returns before cloning anything,
            // so only the first instance's copies exist.
            if (_uniqueInstance != null && _uniqueInstance != this)
            {
                Destroy(gameObject);
                return;
            }

            ContentLibrary = Instantiate(contentLibraryPrefab);
            GameFeelTweakables = Instantiate(gameFeelTweakablesPrefab);
            PromptAssetsLibrary = Instantiate(promptAssetsLibraryPrefab);
            UIPrefabsLibrary = Instantiate(uiPrefabsLibraryPrefab);
            DeathOptionsData = Instantiate(deathOptionsDataPrefab);
            PersonalitiesCharmsData = Instantiate(personalitiesCharmsDataPrefab);
            CostIconData = Instantiate(costIconDataPrefab);
            
            _uniqueInstance = this;

            // These lookups expect the components on this same GameObject; Soundtrack is also
            // searched among the children.
            Events = GetComponent<YagaBusSystem>();
            EntityStore = GetComponent<EntityStore>();
            TargetSelection = GetComponent<TargetSelection>();

            Soundtrack = gameObject.GetComponentInChildren<SoundtrackUtils>();
            PostProcEffects = GetComponent<PostProcessingEffects>();
            GameActions = GetComponent<GameActions>();
            TradeAnimationsStackController = GetComponent<TradeAnimationsStackController>();
            PositionSelectionSystem = GetComponent<PositionSelectionSystem>();

            // Must follow the PostProcEffects lookup above, because GetCameras hands the in-game
            // camera to it.
            GetCameras();

            // Each prefab gets CreatePool(5) only when it is assigned in the tweakables copy.
            if (GameFeelTweakables.TargetIndicatorPrefab)
            {
                GameFeelTweakables.TargetIndicatorPrefab.CreatePool(5);    
            }

            if (GameFeelTweakables.GreetingBubblePrefab)
            {
                GameFeelTweakables.GreetingBubblePrefab.CreatePool(5);        
            }
        }

        private void Update()
        {
            // Runs every frame; LoadContent starts nothing while the library reports content
            // loaded or loading.
            LoadContent();
        }

        private void GetCameras()
        {
            // Each tag must be on a scene object that carries a Camera component.
            InGameCamera = GameObject.FindGameObjectWithTag("InGameCamera").GetComponent<Camera>();
            UICamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
            MainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

            PostProcEffects.SetCamera(InGameCamera);
        }

        public void ClearGameState()
        {
            ClearProCamera();
        }

        void ClearProCamera()
        {
            // Removes every camera target from the ProCamera2D on the in-game camera.
            var cam = InGameCamera.GetComponent<ProCamera2D>();
            cam.RemoveAllCameraTargets(0);
        }

        /// <summary>
        /// Starts the ramp with elapsed 0 on this object, so it stops if this GameObject is
        /// disabled or destroyed.
        /// </summary>
        public void TransitionTimeScale(Action<float> setter, float start, float end, float totalTime, Func<float, float> lerpFunc)
        {
            StartCoroutine(TransitionTime(setter, start, end, 0, totalTime, lerpFunc));
        }

        public void LoadContent()
        {
            if (ContentLibrary != null)
            {
                if (!ContentLibrary.IsContentLoaded() && !ContentLibrary.IsContentLoading())
                {
                    StartCoroutine(ContentLibrary.LoadContent());
                }    
            }
        }

        /// <summary>
        /// Time comes from YagaTime rather than Unity's scaled time, so the ramp keeps running
        /// while the value it sets is the time scale.
        /// </summary>
        IEnumerator TransitionTime(Action<float> setter, float start, float end, float elapsed, float totalTime, Func<float, float> lerpFunc)
        {
            // t = elapsed / totalTime passes through lerpFunc before Lerp, which clamps it to
            // 0..1. Example: start 1, end 0, totalTime 0.5, a linear lerpFunc and elapsed 0.25
            // give t 0.5, so the setter receives 0.5.
            while(elapsed < totalTime)
            {
                elapsed += YagaTime.GetElapsedTime();
                float t = elapsed / totalTime;
                t = lerpFunc(t);
                setter(Mathf.Lerp(start, end, t));
                yield return null;
            }
            // Sets end exactly once the loop finishes, whatever lerpFunc returned for the last t,
            // including when totalTime is 0 or less and the loop never runs.
            setter(end);
        }
    }
}
