/*
 * Logs, through YagaDebug, the GameObject name of every toggle in ToggleList that is switched on
 * when processSelection is called.
 */
using System.Collections.Generic;
using yaga.code.engine;
using UnityEngine;
using UnityEngine.UI;


public class MultipleSelectionWidget : MonoBehaviour
{
    public List<Toggle> ToggleList;

    public void processSelection()
    {
        foreach (var tog in ToggleList)
        {
            if (tog.isOn)
                YagaDebug.Log(tog.gameObject.name);
        }
    }
}
