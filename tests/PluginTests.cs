using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using yaga.code.engine;
using yaga.code.game;

/// <summary>
/// The plug-ins as the started game calls them: FMOD, I2 Localization, A* Pathfinding.
/// </summary>
public class PluginTests : HostedGame
{
    /// <summary>
    /// A character's sound starts with its animation, is cut when the next animation starts and
    /// stops when its sounds are switched off; a term reads in the current language.
    /// </summary>
    [Fact]
    public void SoundsAndTermsComeThroughTheirPlugins()
    {
        var log = new List<string>();
        Action<string> output = Debug.Output;
        Debug.Output = log.Add;
        var character = new GameObject("vodyanoy").AddComponent<Entity>();
        var sounds = character.gameObject.AddComponent<CharacterSounds>();
        sounds.characterId = "vodyanoy";
        character.PostSelfEvent(YagaEvents.AnimationEvent, new AnimationEventArgs { AnimationName = "melee_attack", AnimationEvent = "Start" });
        character.PostSelfEvent(YagaEvents.AnimationEvent, new AnimationEventArgs { AnimationName = "death", AnimationEvent = "Start" });
        sounds.enabled = false;
        Debug.Output = output;
        Assert.Equal(new[]
        {
            "fmod: start event:/characters/vodyanoy/vodyanoy_melee_attack",
            "fmod: stop event:/characters/vodyanoy/vodyanoy_melee_attack",
            "fmod: start event:/characters/vodyanoy/vodyanoy_death",
            "fmod: stop event:/characters/vodyanoy/vodyanoy_death",
        }, log.Where(line => line.StartsWith("fmod:")));

        Assert.Equal("Resume Game", LocalizedStrings.GetString("MainMenu.ResumeGame"));
    }
}
