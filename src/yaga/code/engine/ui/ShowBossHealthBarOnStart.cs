/*
 * Component for a boss that, on start, posts a persistent event asking the UI to show a boss
 * health bar for this entity with its character stats.
 */
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using UnityEngine;
using UnityEngine.Rendering;

namespace yaga.code.engine.UI
{
    [RequireComponent(typeof(CharacterStats))]
    public class ShowBossHealthBarOnStart : YagaBehaviour
    {
        public void Start()
        {
            // Runs before entity is read for the event arguments.
            GetReferences();
           
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.ShowBossHealthBar, new ShowBossHealthBarEventArgs { Entity = entity, CharStats = GetComponent<CharacterStats>()});
        }
    }
}
