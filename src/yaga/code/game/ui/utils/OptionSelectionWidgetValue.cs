/*
 * Component that attaches a settings value to an option selection widget.
 */
using UnityEngine;
using yaga.code.game.ui.utils;
namespace yaga.code.game.ui.utils {
public class OptionSelectionWidgetValue : MonoBehaviour
{
    public SettingsValue SettingValue;
}
}
