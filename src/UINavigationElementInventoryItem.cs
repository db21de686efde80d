/*
 * Represents one inventory slot as a navigation element. It shows indicators for equipped, quest
 * and unavailable items, an item count, a hover indicator and a selection indicator. Selection and
 * deselection change the indicator sprite and the text color, then raise events carrying ItemID.
 * Mouse enter and exit only toggle the hover indicator and raise their own events. Clicking
 * selects the slot.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using yaga.code.game.user_data;

public class UINavigationElementInventoryItem : UINavigationElement
{
[Header("Inventory Specifics")]
public GameObject SelectionIndicator;
public GameObject HoverIndicator;

public Sprite SingleItemSelectedBackground;
public Sprite ItemIsEquipedBackground;

[HideInInspector]
public string ItemID;

public Image ItemIsEquipedIndicator;
public Image IsQuestItemIndicator;
public Image ItemIsNotAvailableIndicator;

public Image Foreground;

private bool isAvailable = true;

private bool isEquiped = false;

private bool isQuestItem = false;

[HideInInspector]
public Weapon Weapon;

private Image SelectionImage;

/// <summary>
/// Starts at 1, which counts as a single item: the count text stays hidden and the single-item
/// selection sprite is used.
/// </summary>
private int ItemCount = 1;

public TextMeshProUGUI ItemCountText;

public ItemType RepresentedItemType;

public delegate void CellClicked(UINavigationElementInventoryItem cell, string ItemID);
public event CellClicked OnCellClicked;

public delegate void CellSelected(UINavigationElementInventoryItem cell, string ItemID);
public event CellSelected OnCellSelected;

public delegate void CellDeselected(UINavigationElementInventoryItem cell, string ItemID);
public event CellDeselected OnCellDeselected;

public delegate void CellMouseEntered(UINavigationElementInventoryItem cell);
public event CellMouseEntered OnCellMouseEntered;

public delegate void CellMouseExit(UINavigationElementInventoryItem cell);
public event CellMouseExit OnCellMouseExit;

public void UpdateAvailableState(bool available)
{
    isAvailable = available;   
    ItemIsNotAvailableIndicator.enabled = !available;
}

public void UpdateIsQuestItemState(bool questItem)
{
    isQuestItem = questItem;
    IsQuestItemIndicator.enabled = questItem;
}


/// <summary>
/// Returns before storing the flag when there is no indicator, so isEquiped then keeps its old
/// value. Otherwise the background becomes the equipped sprite or the unselected one.
/// </summary>
public void UpdateEquipedState(bool equiped)
{
    if(ItemIsEquipedIndicator == null)
    {
        return;
    }

    isEquiped = equiped;
    ItemIsEquipedIndicator.enabled = equiped;

    if(!equiped)
    {
        BackgroundImage.sprite = UnSelectedBackground;
    }
    else
    {
        BackgroundImage.sprite = ItemIsEquipedBackground;
    }
}

public void OnMouseClick(BaseEventData data)
{
    Selected();
}

public void OnMouseEnter()
{
    // Hover uses its own indicator, separate from selection, so the mouse can rest on one slot
    // while another stays selected.
    HoverIndicator.SetActive(true);
    if(OnCellMouseEntered != null)
    {
        OnCellMouseEntered(this);
    }
}

public void OnMouseExit()
{
    HoverIndicator.SetActive(false);
    if(OnCellMouseExit != null)
    {
        OnCellMouseExit(this);
    }
}

/// <summary>
/// The count is shown only above 1. For example, 3 shows "3", while 1 or 0 hides the text.
/// </summary>
public void SetItemCount(int count)
{
    ItemCount = count;
    
    ItemCountText.enabled = ItemCount > 1;
    ItemCountText.text = "" + ItemCount;
}

public override void Deselected()
{
    base.Deselected();

    ItemCountText.color = UnselectedTextColor;

    if(SelectionIndicator)
    {
        SelectionIndicator.SetActive(false);
    }

    if(OnCellDeselected != null)
    {
        OnCellDeselected(this, ItemID);
    }

    // Runs last so the background sprite matches the stored equipped state after deselection.
    UpdateEquipedState(isEquiped);
}

public override void Selected()
{
    base.Selected();

    if(SelectionIndicator)
    {
        SelectionIndicator.SetActive(true);
    }

    // Takes the image from SelectionIndicator when one is assigned.
    if(!SelectionImage && SelectionIndicator)
    {
        // Caches the image the first time so GetComponent is not called on later selections.
        SelectionImage = SelectionIndicator.GetComponent<Image>();
    }

    if(SelectionImage)
    {
        // Stacks of more than one item use SelectedBackground; single items use
        // SingleItemSelectedBackground.
        SelectionImage.sprite = (ItemCount > 1) ? SelectedBackground : SingleItemSelectedBackground;
    }

    ItemCountText.color = SelectedTextColor;

    if(OnCellSelected != null)
    {
        OnCellSelected(this, ItemID);
    }
}
}
