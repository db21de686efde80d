using UnityEngine;
using UnityEngine.UI;
using yaga.code.game.items;

/// <summary>
/// A crafting slot for an ore or an enhancement: shows the item placed in it, or a lock when the
/// blueprint or the anvil leaves the slot unusable. Clicks are reported to the crafting screen.
/// </summary>
public class UINavigationElementSelectedMaterial : UINavigationElement
{
    public delegate void CellSelected(UINavigationElementSelectedMaterial cell);
    public event CellSelected OnCellSelected;

    public delegate void CellClicked(UINavigationElementSelectedMaterial cell);
    public event CellClicked OnCellClicked;

    public Image MaterialThumbnail;
    public GameObject LockedIndicator;

    /// <summary>
    /// The item in the slot; null while the slot is empty.
    /// </summary>
    [HideInInspector]
    public Item RepresentedItem;

    public void MaterialSelected(Item item)
    {
        RepresentedItem = item;
        MaterialThumbnail.enabled = true;
        MaterialThumbnail.sprite = item.UISprite;
    }

    /// <summary>
    /// A locked slot stays out of navigation and keeps its look.
    /// </summary>
    public void SetLocked()
    {
        LockedIndicator.SetActive(true);
        SetInteractable(false);
    }

    public override void Selected()
    {
        base.Selected();

        if (OnCellSelected != null)
        {
            OnCellSelected(this);
        }
    }

    public void OnMouseEnter()
    {
        if (NavController)
        {
            NavController.UpadeUIForMouseOverSelection();
            NavController.UpdateCurrentIndexWithElement(this);
        }
        Selected();
    }

    public void OnMouseClick()
    {
        if (isInteractable && OnCellClicked != null)
        {
            OnCellClicked(this);
        }
    }
}
