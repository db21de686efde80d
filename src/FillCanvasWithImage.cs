using UnityEngine;
using UnityEngine.UI;

public class FillCanvasWithImage : MonoBehaviour
{
    //make sure that this is the center and width and height are the same as the image's native size
    [Tooltip("Make sure that this RectTransform is set to center and W/H are the image's native size")]
    public Canvas TargetCanvas;

    private float imageAspectRatio;
    private RectTransform imageRectTransform;
    private RectTransform canvasRectTransform;
    private Vector2 lastUpdatedCanvasSize;

    void Start()
    {
        SetupVariables();
        UpdateSize();
    }

    void Update()
    {
        // Each frame the image is first fitted to the canvas height, then UpdateSize may switch to
        // fitting the width.
        imageRectTransform.sizeDelta = new Vector2(canvasRectTransform.rect.height * imageAspectRatio,
                                                    canvasRectTransform.rect.height);

        UpdateSize();
    }

    public void UpdateSize()
    {
        SetupVariables();

        if (!TheCanvasIsFilled())
        {
            // Width-fit runs only when the height-fit above leaves the image narrower than the canvas;
            // otherwise the height-fit above stays.
            imageRectTransform.sizeDelta = new Vector2(canvasRectTransform.rect.width,
                                                        canvasRectTransform.rect.width / imageAspectRatio);

            lastUpdatedCanvasSize = canvasRectTransform.sizeDelta;
        }
    }

    private bool TheCanvasIsFilled()
    {
        return imageRectTransform.sizeDelta.x >= canvasRectTransform.rect.width;
    }

    private void SetupVariables()
    {
        if (imageRectTransform == null || canvasRectTransform == null)
        {
            imageRectTransform = (RectTransform)transform;
            canvasRectTransform = (RectTransform)TargetCanvas.transform;
            // The ratio is read once from the initial rect, so the RectTransform must start at the
            // image's native size.
            imageAspectRatio = imageRectTransform.rect.width / imageRectTransform.rect.height;
        }
    }
}
