/*
 * A quest log row that shows a finished quest by toggling its indicator and passes navigation
 * selection and deselection on to listeners through its two events, after the base class has
 * handled them. Hovering the mouse moves the navigation controller's current index to this row,
 * when a controller is set, and then selects it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.game;
using yaga.code.game.user_data.data;

/// <summary>
/// A quest row of the quest log: name, summary, icon and progress; a finished quest is shown with
/// its finished look.
/// </summary>
public class UINavigationElementQuest : UINavigationElement
{
    public delegate void CellSelected(UINavigationElementQuest cell);
    public event CellSelected OnCellSelected;

    public delegate void CellDeselected(UINavigationElementQuest cell);
    public event CellDeselected OnCellDeselected;

    public Image QuestThumbnail;
    public TextMeshProUGUI QuestState;
    public GameObject FinishedIndicator;

    [HideInInspector]
    public QuestMenuManager QuestMenuManager;

    public void UpdateForFinishedState(ProgressState state)
    {
        // Only Finished shows the indicator; any other state hides it, so a row that is set up
        // again for another quest loses a stale mark.
        FinishedIndicator.SetActive(state == ProgressState.Finished);
    }

    public override void Selected()
    {
        base.Selected();

        // With no listener attached, the base selection still runs and nothing else happens.
        if (OnCellSelected != null)
        {
            OnCellSelected(this);
        }
    }

    public override void Deselected()
    {
        base.Deselected();

        if (OnCellDeselected != null)
        {
            OnCellDeselected(this);
        }
    }

    public void OnMouseEnter()
    {
        // Without a controller the row still selects itself, but the controller's current index
        // stays where it was.
        if (NavController)
        {
            NavController.UpadeUIForMouseOverSelection();
            NavController.UpdateCurrentIndexWithElement(this);
        }
        Selected();
    }
}
