/*
 * Stack-based screen management. Screens are registered under string-backed ids and pushed onto or
 * pulled off an ordered stack. Pushing a screen over a menu screen temporarily removes the menu
 * and remembers it under the new screen's id, so removing the new screen brings the menu back.
 * Events fire for each add, remove, show and hide. A scene can be loaded behind a loading flow by
 * a coroutine that resets caches and waits on content, the bundle load and a level-loaded flag.
 * ScreenStackExecChain sequences adds and removes as chained coroutines so that each step waits
 * for the previous one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.scriptableobjects;
using yaga.code.game.ui;
using yaga.code.game.utils;

namespace YagaScreenManagement
{
    /// <summary>
    /// Untyped parameter holder stored with each stack entry.
    /// </summary>
    public struct ScreenParams
    {
        private readonly object _paramz;

        public ScreenParams(object paramz)
        {
            _paramz = paramz;
        }

        public T As<T>()
        {
            // Plain cast: a wrong type throws, and a default ScreenParams holds null, which gives
            // null for reference types and throws for value types.
            return (T) _paramz;
        }
    }

    /// <summary>
    /// Id compared and hashed by its name string, so two ids built from equal names are the same
    /// dictionary key and stack match.
    /// </summary>
    public struct ScreenId : IEquatable<ScreenId>
    {
        private readonly string _name;
        public bool Equals(ScreenId other)
        {
            // A default ScreenId has a null name and throws here.
            return _name.Equals(other._name);
        }

        public string Name => _name;

        public ScreenId(string name)
        {
            _name = name;
        }

        public override int GetHashCode()
        {
            return _name.GetHashCode();
        }
    }

    /// <summary>
    /// Fluent sequence of stack operations, each run as a coroutine that first waits for the
    /// coroutine of the previous step.
    /// </summary>
    public class ScreenStackExecChain
    {
        private readonly ScreenStack _screenStack;
        private readonly MonoBehaviour _coroutines;
        /// <summary>
        /// Holds at most the one most recent step's coroutine: each Chain call dequeues it to wait
        /// on and enqueues the new one.
        /// </summary>
        private Queue<Coroutine> _pendingCoroutines;

        public ScreenStackExecChain(ScreenStack screenStack, MonoBehaviour coroutines)
        {
            _pendingCoroutines = new Queue<Coroutine>();
            _screenStack = screenStack;
            _coroutines = coroutines;
        }

        public ScreenStackExecChain Load(ScreenId screenId, ScreenParams paramz = default)
        {
            // The Add call runs immediately, when Load is called; only yielding on its returned
            // instruction is chained behind earlier steps.
            Chain(_screenStack.Add(screenId, paramz));
            return this;
        }

        public ScreenStackExecChain Unload(ScreenId screenId)
        {
            // Wrapped in a lambda, so the removal itself runs only after the previous step
            // finishes.
            Chain(() => _screenStack.Remove(screenId));
            return this;
        }

        private void Chain(YieldInstruction thenYield)
        {
            var hasPendingCoroutine = _pendingCoroutines.Count > 0;
            // With nothing pending, waitFor is null, and yielding null waits a single frame.
            var waitFor = !hasPendingCoroutine ? null : _pendingCoroutines.Dequeue();

            var chainedCoroutine = _coroutines.StartCoroutine(ChainExecution(waitFor, thenYield));
            _pendingCoroutines.Enqueue(chainedCoroutine);
        }

        /// <summary>
        /// Yielding a Coroutine waits for it to end, then yielding the step's instruction waits for
        /// that step.
        /// </summary>
        private IEnumerator ChainExecution(YieldInstruction waitFor, YieldInstruction thenYield)
        {
            yield return waitFor;
            yield return thenYield;
        }

        private void Chain(Func<YieldInstruction> thenRun)
        {
            var waitFor = _pendingCoroutines.Count > 0 ? _pendingCoroutines.Dequeue() : null;
            var chainedCoroutine = _coroutines.StartCoroutine(ChainExecution(waitFor, thenRun));
            _pendingCoroutines.Enqueue(chainedCoroutine);
        }

        /// <summary>
        /// Calls thenRun only after waitFor completes, which is what defers Unload's removal.
        /// </summary>
        private IEnumerator ChainExecution(YieldInstruction waitFor, Func<YieldInstruction> thenRun)
        {
            yield return waitFor;
            yield return thenRun();
        }
    }

    /// <summary>
    /// Owns the registered screens, the ordered stack of active entries and the map of menus hidden
    /// by a newer screen.
    /// </summary>
    public class ScreenStack
    {
        public delegate void ScreenActionHandler(string screenName);

        public event ScreenActionHandler ScreenAdded;
        public event ScreenActionHandler ScreenRemoved;
        public event ScreenActionHandler ScreenShown;
        public event ScreenActionHandler ScreenHidden;

        private struct StackEntry
        {
            public StackEntry(ScreenId id, IScreen screen, ScreenParams paramz) : this()
            {
                Id = id;
                Screen = screen;
                Params = paramz;
            }

            public ScreenId Id { get; set; }
            public IScreen Screen { get; set; }
            public ScreenParams Params { get; set; }
        }

        private readonly Dictionary<ScreenId, IScreen> _screenMap;
        /// <summary>
        /// Maps a pushed screen's id to the menu screen it hid, so removing the pushed screen
        /// re-shows that menu.
        /// </summary>
        private readonly Dictionary<ScreenId, ScreenId> _cachedScreens;
        /// <summary>
        /// Ordered oldest first; the last entry is the screen currently shown.
        /// </summary>
        private readonly List<StackEntry> _screenStack;

        public int Count => _screenStack.Count;

        public ScreenStack()
        {
            _screenMap = new Dictionary<ScreenId, IScreen>();
            _cachedScreens = new Dictionary<ScreenId, ScreenId>();
            _screenStack = new List<StackEntry>();
        }

        /// <summary>
        /// Re-registering an id replaces the earlier screen.
        /// </summary>
        public void Register(ScreenId id, IScreen screen)
        {
            if (_screenMap.ContainsKey(id))
            {
                _screenMap.Remove(id);
            }

            _screenMap.Add(id, screen);
        }

        /// <summary>
        /// The id must be registered, or the map lookup throws. For example, with stack [A] where A
        /// is a menu, Add(B) takes A off the stack, records B→A and leaves [B]; Remove(B) then
        /// restores [A].
        /// </summary>
        public YieldInstruction Add(ScreenId id, ScreenParams paramz = default)
        {
            TryHideCurrentScreen(id);
            AddToStack(id, paramz);

            if (ScreenAdded != null)
                ScreenAdded(id.Name);

            return _screenMap[id].Add();
        }

        /// <summary>
        /// Only menu screens are hidden; a non-menu current screen stays on the stack beneath the
        /// new one.
        /// </summary>
        private void TryHideCurrentScreen(ScreenId newScreenId)
        {
            if (_screenStack.Count == 0)
            {
                return;
            }

            var currentShownScreen = CurrentShownScreen();
            var screen = _screenMap[currentShownScreen];
            if (!screen.IsMenu)
            {
                return;
            }

            Hide(currentShownScreen);

            // A second add under the same new id overwrites the earlier record.
            _cachedScreens[newScreenId] = currentShownScreen;
        }

        private void TryShowHiddenScreen(ScreenId currentScreenId)
        {
            if (!_cachedScreens.ContainsKey(currentScreenId))
            {
                return;
            }

            // The restored screen goes back on top with default params, so Params for it no longer
            // returns what it was first added with.
            Show(_cachedScreens[currentScreenId]);
            _cachedScreens.Remove(currentScreenId);
        }

        private void Hide(ScreenId screenId)
        {
            // Hiding takes the entry off the stack and raises ScreenHidden, not ScreenRemoved.
            var stackEntry = RemoveFromStack(screenId);
            if (stackEntry.HasValue)
            {
                if (ScreenHidden != null)
                    ScreenHidden(screenId.Name);
                stackEntry.Value.Screen.Remove();
            }
        }

        private void Show(ScreenId screenId)
        {
            AddToStack(screenId);

            if (ScreenShown != null)
                ScreenShown(screenId.Name);

            _screenMap[screenId].Add();
        }

        public void AddSceneWithLoadingScreen(ScreenId sceneID)
        {
            Globals.RoutinesHolder.StartCoroutine(LoadScreenAsync(sceneID));
        }
        
        /// <summary>
        /// Coroutine that resets pools and event records, announces the transition, then loads the
        /// scene by its id's name once content is ready.
        /// </summary>
        public IEnumerator LoadScreenAsync(ScreenId screenId)
        {
            ObjectPool.ClearPools();
            
            string sceneName = screenId.Name;
            
            if (Globals.Instance)
            {
                Globals.Instance.Events.FlushEventsRecords();
                Globals.Instance.Events.PostPersistentEvent(YagaEvents.StartTransitionToNewScene, null);
            }
            
            

            // Reset before waiting, so a flag left true by an earlier load cannot end the final
            // wait early.
            Globals.NewLevelLoaded = false;
            
            // Wait for our content library to be done loading
            while (!Globals.Content.IsContentLoaded())
            {
                yield return null;
            }
            

            ContentLibrary.ClearTemplateCache();

            // Lowers background loading priority before starting the level load.
            Application.backgroundLoadingPriority = ThreadPriority.Low;
            AssetBundleLoadOperation asyncThingy = AssetBundles.AssetBundleManager.LoadLevelAsync(sceneName, sceneName, false, true);

            while (!asyncThingy.IsDone())
            {
                yield return null;
            }

            YagaDebug.Log("Scene Loading Done!");
            YagaDebug.Log("Waiting for NewLevelLoaded Notification");

            // The bundle load being done is not enough; the coroutine also waits until
            // NewLevelLoaded is set true again.
            while (!Globals.NewLevelLoaded)
            {
                yield return null;
            }
        }

        /// <summary>
        /// An id not on the stack returns null and raises no events.
        /// </summary>
        public YieldInstruction Remove(ScreenId screenId)
        {
            var stackEntry = RemoveFromStack(screenId);
            if (stackEntry.HasValue)
            {
                // Re-shows any menu this screen hid before the screen itself is removed.
                TryShowHiddenScreen(screenId);

                if (ScreenRemoved != null)
                    ScreenRemoved(stackEntry.Value.Id.Name);
                
                return stackEntry.Value.Screen.Remove();
            }

            return null;
        }

        private void AddToStack(ScreenId id, ScreenParams paramz = default)
        {
            var screen = _screenMap[id];
            var entry = new StackEntry(id, screen, paramz);
            _screenStack.Add(entry);
        }

        private StackEntry? RemoveFromStack(ScreenId screenId)
        {
            // Matches the first entry with this id, so with duplicates only the oldest is removed.
            var entryIdx = _screenStack.FindIndex(x => x.Id.Equals(screenId));
            if (entryIdx != -1)
            {
                var entry = _screenStack[entryIdx];
                _screenStack.RemoveAt(entryIdx);
                return entry;
            }

            return null;
        }

        public ScreenId CurrentShownScreen()
        {
            // Requires a non-empty stack; Last throws on an empty one.
            return _screenStack.Last().Id;
        }

        public bool StackContainsScreen(ScreenId id)
        {
            var entryIdx = _screenStack.FindIndex(x => x.Id.Equals(id));
            return entryIdx != -1;
        }

        public ScreenParams Params(ScreenId id)
        {
            // Throws if no entry has this id; with duplicates it returns the oldest entry's
            // params.
            var stackEntry = _screenStack.First(x => x.Id.Equals(id));
            return stackEntry.Params;
        }

        /// <summary>
        /// Each call makes a fresh chain, so separate chains are not ordered against each other.
        /// </summary>
        public ScreenStackExecChain Queue(MonoBehaviour coroutines)
        {
            return new ScreenStackExecChain(this, coroutines);
        }
    }
}
