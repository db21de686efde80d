/*
 * Extends the navigation button so that selection and deselection also send Unity's select and
 * deselect events to the GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace yaga.code.game.UI
{
public class UINavigationElementCharacterScreenButton : UINavigationElementButton
{
public override void Selected()
{
base.Selected();

// After the indicator tween, this sends a select event so that any ISelectHandler components on
// the GameObject react the same way they do for EventSystem selection.
var data = new PointerEventData(EventSystem.current);
ExecuteEvents.Execute<ISelectHandler>(gameObject, data, ExecuteEvents.selectHandler);
    }

public override void Deselected()
{
base.Deselected();

var data = new PointerEventData(EventSystem.current);
ExecuteEvents.Execute<IDeselectHandler>(gameObject, data, ExecuteEvents.deselectHandler);
}
}
}
