using UnityEngine;

namespace yaga.code.game.utils
{
    /// <summary>
    /// Holds which post-processing look the in-game camera shows: menus switch to theirs and go
    /// back to the one they replaced.
    /// </summary>
    public class PostProcessingEffects : MonoBehaviour
    {
        private Camera targetCamera;

        private PostProcType current = PostProcType.None;

        public void SetCamera(Camera camera)
        {
            targetCamera = camera;
        }

        /// <summary>
        /// Switches to the given look and returns the one it replaces.
        /// </summary>
        public PostProcType TransitionTo(PostProcType postProcType)
        {
            PostProcType previous = current;
            current = postProcType;
            return previous;
        }
    }
}
