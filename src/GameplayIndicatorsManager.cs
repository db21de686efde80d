/*
 * Turns every object in GameplayElements on when the event bus reports a show gameplay UI event,
 * and off on a hide event. Start builds the two callbacks once. Update then polls the bus with
 * them every frame under a fixed name, so the objects change state only while this component is
 * updating.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.utils;

public class GameplayIndicatorsManager : MonoBehaviour
{
    public List<GameObject> GameplayElements;
    
    private const string UniqueName = "gameplay_indicators_manager";
    /// <summary>
    /// Callbacks are built once in Start and reused on every poll, rather than a new delegate each
    /// frame.
    /// </summary>
    YagaBusSystem.FrameEventCallback OnShowGameplayUI_cb;
    YagaBusSystem.FrameEventCallback OnHideGameplayUI_cb;
    
    void Start()
    {
        OnShowGameplayUI_cb = new YagaBusSystem.FrameEventCallback(OnShowGameplayUI);
        OnHideGameplayUI_cb = new YagaBusSystem.FrameEventCallback(OnHideGameplayUI);
    }

    void Update()
    {
        Globals.Instance.Events.ProcessPersistentEvents(EngineEvents.UI_ShowGameplayUI, UniqueName, OnShowGameplayUI_cb);
        Globals.Instance.Events.ProcessPersistentEvents(EngineEvents.UI_HideGameplayUI, UniqueName, OnHideGameplayUI_cb);
    }

    private void OnShowGameplayUI(YagaEventArgs eventArgs)
    {   
        foreach (GameObject el in GameplayElements)
        {
            el.SetActive(true);
        }
    }

    private void OnHideGameplayUI(YagaEventArgs eventArgs)
    {   
        foreach (GameObject el in GameplayElements)
        {
            el.SetActive(false);
        }
    }
}
