/*
 * A base navigation element swaps its background sprite and text colors on selection and plays a
 * move sound when options are cycled, and subclasses override these hooks. The arrows variant
 * passes option cycling to a sibling SelectionWithArrowsWidget that it finds in Start. The
 * blueprint variant tweens its cell taller when selected and back when deselected, and it marks
 * its layout group for rebuild each frame while the tween runs. It raises selected, deselected and
 * clicked events for listeners. On mouse enter it first updates the navigation controller, then
 * selects itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using yaga.code.game;
using yaga.code.game.enums;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.utils;

public class UINavigationElement : MonoBehaviour
{
    public Sprite SelectedBackground;
    public Sprite UnSelectedBackground;
    public Color SelectedTextColor;
    public Color UnselectedTextColor;
    public Color SelectedSecondaryTextColor;
    public Color UnselectedSecondaryTextColor;
    public Image BackgroundImage;
    public TextMeshProUGUI DisplayedText;
    public TextMeshProUGUI DisplayedSecondaryText;

    [HideInInspector]
    public bool isSelected;
    [HideInInspector]
    public int CurrentSubcategoryIndex;
    [HideInInspector]
    public UINavigationController NavController;
    public bool isNavigationOnly;

    /// <summary>
    /// When this is false, Selected and Deselected return before changing any state, so the element
    /// keeps the look it had when it was made non-interactable.
    /// </summary>
    protected bool isInteractable = true;

    public virtual void Selected()
    {
        if (!isInteractable)
        {
            return;
        }
        isSelected = true;

        // Each visual is optional and a null reference is skipped, so an element works with any
        // subset of them assigned.
        if (BackgroundImage)
        {
            BackgroundImage.sprite = SelectedBackground;
        }

        if (DisplayedText)
        {
            DisplayedText.color = SelectedTextColor;
        }

        if (DisplayedSecondaryText)
        {
            DisplayedSecondaryText.color = SelectedSecondaryTextColor;
        }
    }

    public virtual void Deselected()
    {
        if (!isInteractable)
        {
            return;
        }
        isSelected = false;

        if (BackgroundImage)
        {
            BackgroundImage.sprite = UnSelectedBackground;
        }

        if (DisplayedText)
        {
            DisplayedText.color = UnselectedTextColor;
        }

        if (DisplayedSecondaryText)
        {
            DisplayedSecondaryText.color = UnselectedSecondaryTextColor;
        }
    }

    /// <summary>
    /// The base version only plays the move sound. The arrows variant overrides both cycling
    /// methods without calling base, so the sound is not played from here in that variant.
    /// </summary>
    public virtual void PreviousOption()
    {
        YagaEventsHelper.PostUISoundEvent(UISfx.MenuMove);
    }

    public virtual void NextOption()
    {
        YagaEventsHelper.PostUISoundEvent(UISfx.MenuMove);
    }

    /// <summary>
    /// These are empty hooks, so the base element ignores left, right and trigger input unless a
    /// subclass overrides them.
    /// </summary>
    public virtual void LeftPressed()
    {
    }

    public virtual void RightPressed()
    {
    }

    public virtual void Trigger()
    {
    }

    public virtual void SetInteractable(bool value)
    {
        isInteractable = value;
    }
}

public class UINavigationElementArrowsSelection : UINavigationElement
{
    private SelectionWithArrowsWidget selectionWithArrowsWidget;

    /// <summary>
    /// The widget is looked up in Start, so PreviousOption and NextOption depend on Start having
    /// run and on the widget being on the same GameObject.
    /// </summary>
    private void Start()
    {
        selectionWithArrowsWidget = GetComponent<SelectionWithArrowsWidget>();
    }

    public override void Selected()
    {
        base.Selected();
    }

    public override void Deselected()
    {
        base.Deselected();
    }

    public override void PreviousOption()
    {
        selectionWithArrowsWidget.LeftArrowPressed();
    }

    public override void NextOption()
    {
        selectionWithArrowsWidget.RightArrowPressed();
    }
}

public class UINavigationElementBlueprint : UINavigationElement
{
    public delegate void CellDeselected (UINavigationElementBlueprint cell);
    public delegate void CellSelected (UINavigationElementBlueprint cell);
    public delegate void CellClicked (UINavigationElementBlueprint cell);

    public event CellSelected OnCellSelected;
    public event CellDeselected OnCellDeselected;
    public event CellClicked OnCellClicked;

    public Image BlueprintThumbnail;
    public TextMeshProUGUI BlueprintName;
    public RectTransform LayoutGroupRect;
    /// <summary>
    /// This multiplies only the height when the cell is selected: a 100-tall cell at 1.5 tweens to
    /// 150, and its width stays the same.
    /// </summary>
    public float SizeIncrease = 1.5f;


    [HideInInspector]
    public WeaponDefinition WeaponDefinition;

    private RectTransform rectTransform;
    private Vector2 initialSize;
    private DG.Tweening.Tween tween;
    /// <summary>
    /// This is true from the start of a size tween until its OnComplete runs. While it is true,
    /// Update marks the layout group for rebuild every frame so sibling cells reflow as this cell's
    /// size changes.
    /// </summary>
    private bool isResizing;


    public void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        // The size captured at Start is the base for both tweens. Maximize scales from it rather
        // than from the current size, so repeated selections never compound the growth.
        initialSize = rectTransform.sizeDelta;
    }

    void Update()
    {
        if (isResizing && LayoutGroupRect)
        {
            LayoutRebuilder.MarkLayoutForRebuild(LayoutGroupRect);
        }
    }

    public override void Deselected()
    {
        base.Deselected();

        Minimize();
        BlueprintName.color = UnselectedTextColor;

        // Listeners hear of the deselection only after the shrink tween has started and the name
        // color has been reset.
        if (OnCellDeselected != null)
        {
            OnCellDeselected(this);
        }
    }

    public override void Selected()
    {
        base.Selected();
        Maximize();
        BlueprintName.color = SelectedTextColor;
        if (OnCellSelected != null)
        {
            OnCellSelected(this);
        }
    }

    public void Minimize(float speed = 0.5f)
    {
        // Killing the earlier tween stops its OnComplete from firing, so a stale completion cannot
        // clear isResizing while the new tween is still running.
        if (tween != null)
        {
            tween.Kill();
        }

        tween = rectTransform.DOSizeDelta(initialSize, speed);
        tween.OnComplete(ResisingCellDone);
        isResizing = true;
    }

    public void Maximize(float speed = 0.5f)
    {
        if (tween != null)
        {
            tween.Kill();
        }

        tween = rectTransform.DOSizeDelta(new Vector2(initialSize.x, initialSize.y * SizeIncrease), speed);
        tween.OnComplete(ResisingCellDone);
        isResizing = true;
    }

    public void ResisingCellDone()
    {
        isResizing = false;
    }

    /// <summary>
    /// When a controller is set, it is told about the mouse-driven selection and its current index
    /// is synced to this cell before the cell selects itself.
    /// </summary>
    public void OnMouseEnter()
    {
        if (NavController)
        {
            NavController.UpadeUIForMouseOverSelection();
            NavController.UpdateCurrentIndexWithElement(this);
        }
        Selected();
    }

    public void OnMouseExit()
    {
        Deselected();
    }

    /// <summary>
    /// A click only raises the event, so the cell's state is left to whoever handles it.
    /// </summary>
    public void OnMouseClick()
    {
        if (OnCellClicked != null)
        {
            OnCellClicked(this);
        }
    }
}
