/*
 * Makes a charm cell that recolors its background when it is selected or deselected. It reports
 * each change through OnCellSelected and OnCellDeselected. Hovering with the mouse first moves the
 * navigation controller onto the cell and then selects it, and leaving deselects it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINavigationElementCharm : UINavigationElement {
	public delegate void CellSelected(UINavigationElementCharm cell);

	public event CellSelected OnCellSelected;

	public delegate void CellDeselected(UINavigationElementCharm cell);

	public event CellDeselected OnCellDeselected;

	public Color BackgroundSelectedColor;

	public Color BackgroundDeselectedColor;

	public Image CharmThumbnail;

	public RectTransform LayoutGroupRect;

	public float SizeIncrease = 1.5f;

	private Vector2 initialSize;

private RectTransform rectTransform;

	private bool isResizing;

	public void Start() {
		// Stores the starting size of the cell's RectTransform.
		rectTransform = GetComponent<RectTransform>();
		initialSize = rectTransform.sizeDelta;
	}

private void Update() {
		if (isResizing && LayoutGroupRect) {
			// While the flag is set, this asks for a layout rebuild every frame so the parent
			// layout follows the cell's changing size.
			LayoutRebuilder.MarkLayoutForRebuild(LayoutGroupRect);
		}
	}

public override void Deselected() {
		base.Deselected();
		BackgroundImage.color = BackgroundDeselectedColor;

		if (OnCellDeselected != null) {
			OnCellDeselected(this);
		}
	}

public override void Selected() {
		base.Selected();
		BackgroundImage.color = BackgroundSelectedColor;

		if (OnCellSelected != null) {
			OnCellSelected(this);
		}
	}

/// <summary>
/// The controller is updated before Selected so that keyboard or gamepad navigation continues from
/// the hovered cell.
/// </summary>
public void OnMouseEnter() {
		if (NavController) {
			NavController.UpadeUIForMouseOverSelection();
			NavController.UpdateCurrentIndexWithElement(this);
		}

		Selected();
	}

public void OnMouseExit() {
		Deselected();
	}
}
