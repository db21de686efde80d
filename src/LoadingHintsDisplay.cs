/*
 * Drives the hint label from global events: a scene transition start picks a hint and schedules
 * its fade-in, and the end of level generation fades it out. The cancel flag and the one-frame
 * delay in the fade coroutine work together. If ShowHint and Hide both run in the same Update,
 * Hide wins and the text stays invisible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using yaga.code.game;
using yaga.code.engine;
using yaga.code.game.utils;

/// <summary>
/// Shows a random localized loading hint with a fade in, which Hide can cancel. A hint is shown
/// when a level starts loading and hidden once the level is ready.
/// </summary>
public class LoadingHintsDisplay : MonoBehaviour
{
    public TextMeshProUGUI hintsText;
    public int HintsCount = 0;

    /// <summary>
    /// Ids are formatted as three zero-padded digits, so id 7 becomes "loadinghint.hint_007".
    /// </summary>
    public const string LOCALIZED_RESOURCE_NAME =
            @"loadinghint.hint_{0:D3}";

    private const string UniqueName = "loading_hints";

    bool cancelShowHint = false;

    void Start()
    {
        SetHintText(string.Empty);
        // A zero duration with ignoreTimeScale hides the text at once, so nothing shows before the
        // first hint.
        hintsText.CrossFadeAlpha(0.0f, 0f, true);
    }

    void Update()
    {
        if (Globals.Instance)
        {
            // Both events are polled every frame in this order, so a transition start and a level
            // completion seen in the same frame end with Hide overriding ShowHint.
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.StartTransitionToNewScene, UniqueName, args => ShowHint());
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.LevelGenerationCompleted, UniqueName, args => Hide());
        }
    }

    public void Hide()
    {
        cancelShowHint = true;
        hintsText.CrossFadeAlpha(0.0f, 1.0f, false);
    }

    public void ShowHint()
    {
        string hintContentString = GetRandomHint();
        SetHintText(hintContentString);
        cancelShowHint = false;
        StartCoroutine(StartCrossFade());
    }

    private void SetHintText(string text)
    {
        if (hintsText)
        {
            hintsText.text = text;
        }
    }

    private string GetRandomHint()
    {
        // The integer overload of Range excludes its upper bound, so ids run from 0 to HintsCount
        // - 1.
        int id = UnityEngine.Random.Range(0, HintsCount);
        string hintResourceOriginalName = string.Format(LOCALIZED_RESOURCE_NAME, id);
        string localizedHint = string.Empty;
        if (LocalizedStrings.TryGetString(hintResourceOriginalName, out localizedHint, false))
        {
            return localizedHint;
        }
        else
        {
            YagaDebug.LogWarning("Hint string not found:" + hintResourceOriginalName);
            // A missing key gives an empty hint instead of showing the raw key.
            return string.Empty;
        }
    }

    IEnumerator StartCrossFade()
    {
        // Waits one frame so that a Hide in between can set the cancel flag first.
        yield return null;
        if (!cancelShowHint)
        {
            hintsText.CrossFadeAlpha(1.0f, 1.0f, false);
        }
    }
}
