/*
 * Slides an edge marker along a parent bar so that it sits at the end of the bar's fill.
 */
using UnityEngine;
using UnityEngine.UI;

namespace yaga.code.game.ui
{
    public class UIBarEdgesMover : MonoBehaviour
    {
        Image ParentUIBarImage;
        public float Offset;
        RectTransform parentRectTransform;
        RectTransform rectTransform;
        public int FillDirection = 1;
        // Start is called before the first frame update
        void Start()
        {
            ParentUIBarImage = transform.parent.GetComponent<Image>();
            parentRectTransform = transform.parent.GetComponent<RectTransform>();
            rectTransform = GetComponent<RectTransform>();
        }

        // Update is called once per frame
        void Update()
        {
            // The x position is the parent width times the fill, plus Offset, times FillDirection.
            // For example, width 200, fill 0.5 and Offset 4 give x = 104, or -104 when
            // FillDirection is -1. Y and z are left unchanged.
            rectTransform.localPosition = new Vector3((parentRectTransform.rect.width*ParentUIBarImage.fillAmount+ Offset)*FillDirection,rectTransform.localPosition.y, rectTransform.localPosition.z);
        }
    }
}
