/*
 * On Start, switches the attached Canvas to screen-space camera rendering using the global UI
 * camera.
 */
using UnityEngine;
using yaga.code.game.utils;

namespace yaga.code.game.ui
{
    internal class InGameUIHelper : MonoBehaviour
    {
        private void Start()
        {
            Canvas canvas = GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = Globals.Instance.UICamera;
        }
    }
}
