using System;
using System.Linq;
using UnityEngine;
using Xunit;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.enums;
using yaga.code.game.utils;

/// <summary>
/// The camera's shake and fade and the cutscenes, from the first scene as the host loads it.
/// </summary>
public class AroundThePlayTests : HostedGame
{
    /// <summary>
    /// A hit's shake request moves the in-game camera off its place, then the shake ends with the
    /// camera's size and tilt back and the offset settling back towards the centre.
    /// </summary>
    [Fact]
    public void AShakeRequestMovesTheCameraAndItSettles()
    {
        Transform camera = Globals.Instance.InGameCamera.transform;
        float size = Globals.Instance.InGameCamera.orthographicSize;
        Vector3 start = camera.position;

        YagaEventsHelper.ShakeCamera(ShakeType.Medium);
        float farthest = 0;
        for (int i = 0; i < 30; i++)
        {
            EngineLoop.Frames(1);
            farthest = Mathf.Max(farthest, Vector3.Distance(camera.position, start));
        }
        Assert.True(farthest > 0.05f);

        EngineLoop.Frames(10);
        Assert.Equal(size, Globals.Instance.InGameCamera.orthographicSize);
        Assert.Equal(0f, camera.parent.rotation.z);
        float offset = Vector3.Distance(camera.position, start);
        EngineLoop.Frames(300);
        Assert.True(Vector3.Distance(camera.position, start) < offset * 0.05f);
    }

    /// <summary>
    /// A quest's end darkens the screen to black over the transition time and brings it back.
    /// </summary>
    [Fact]
    public void AQuestsEndFadesToBlackAndBack()
    {
        Globals.Instance.CameraTransitions.QuestFadeToBlack();
        EngineLoop.Frames(15);
        Assert.InRange(Overlay(), 0.1f, 0.9f);
        Assert.True(EngineLoop.FramesUntil(() => Overlay() == 1f, 20));
        Assert.True(EngineLoop.FramesUntil(() => Overlay() == 0f, 35));
    }

    /// <summary>
    /// A cutscene shows its subtitles, timed to its video, in the language set in the options;
    /// once the video ends the screen goes black, the options' routine runs, the game returns and
    /// the end callback follows.
    /// </summary>
    [Theory]
    [InlineData("en", "The crossroads were quiet that night.", "Ivan the smith heard the forest call.")]
    [InlineData("fr", "Le carrefour était calme cette nuit-là.", "Ivan le forgeron entendit l'appel de la forêt.")]
    public void ACutscenePlaysItsSubtitlesInTheSetLanguageAndHandsOver(string language, string first, string second)
    {
        YagaGame.MetaData.Settings.LanguageCode = language;
        LocalizedStrings.ChangeLanguage(language);
        float overlayDuringRoutine = -1;
        bool ended = false;
        var options = new SudiceEndCutsceneOptions
        {
            nextState = GameDirectorState.Gameplay,
            routineDuringFadeout = Routine(() => overlayDuringRoutine = Overlay()),
            callbackOnEnd = () => ended = true
        };

        YagaGame.Director.DoDialogueCutscene("cutscene_intro", options);
        var subtitles = UnityEngine.Object.FindObjectOfType<SubtitleDisplay>().subtitleDisplayText;
        EngineLoop.Frames(90);
        Assert.Equal(first, subtitles.text);
        EngineLoop.Frames(120);
        Assert.Equal(second, subtitles.text);
        EngineLoop.Frames(120);
        Assert.Equal("", subtitles.text);
        Assert.False(ended);

        Assert.True(EngineLoop.FramesUntil(() => ended, 120));
        Assert.Equal(1f, overlayDuringRoutine, 2);
        Assert.Null(UnityEngine.Object.FindObjectOfType<SubtitleDisplay>());
        Assert.Equal(0f, Overlay());
    }

    static System.Collections.IEnumerator Routine(Action action)
    {
        action();
        yield return null;
    }

    /// <summary>The opacity of the black overlay drawn over the screen in the last frame (0: none).</summary>
    static float Overlay() => GUI.Drawn.Select(d => d.color.a).DefaultIfEmpty(0f).Max();
}
