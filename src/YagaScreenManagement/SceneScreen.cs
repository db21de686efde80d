/*
 * Screen backed by a whole scene. Adding loads the scene through the asset bundle manager, single
 * or additive. Removing unloads it only if it is currently valid and loaded. IsMenu is false, so
 * the screen stack never hides a scene screen when another screen is pushed over it.
 */
using System.Collections;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;
using yaga.code.game.utils;

namespace YagaScreenManagement
{
    public class SceneScreen : IScreen
    {
        public SceneScreen(string sceneName, MonoBehaviour coroutines)
        {
            SceneName = sceneName;
        }

        public string SceneName { get; private set; }
        public bool IsMenu => false;

        public YieldInstruction Add()
        {
            // Plain Add replaces all open scenes with this one.
            return Add(LoadSceneMode.Single);
        }

        public YieldInstruction Add(LoadSceneMode sceneMode)
        {
            bool isAdditive = sceneMode == LoadSceneMode.Additive;
            
            // SceneName is passed as both of the first two arguments, and the returned operation
            // lets callers yield until loading completes.
            return AssetBundleManager.LoadSceneAsync(SceneName, SceneName, isAdditive, true);
        }

        private bool SceneWasLoaded(string sceneName)
        {
            var scene = SceneManager.GetSceneByName(sceneName);
            return scene.IsValid() && scene.isLoaded;
        }

        public YieldInstruction Remove()
        {
            if (SceneWasLoaded(SceneName))
            {
                // The unload runs in a coroutine on the shared routine holder, and Remove returns
                // null right away, so callers do not wait for the unload to finish.
                Globals.RoutinesHolder.StartCoroutine(ExecUnload());
            }

            return null;
        }

        private IEnumerator ExecUnload()
        {
            SceneManager.UnloadSceneAsync(SceneName);
            yield return null;
        }
    }
}
