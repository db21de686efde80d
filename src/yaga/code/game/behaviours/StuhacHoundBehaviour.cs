/*
 * When this hound's death starts, it buffs nearby allies. Each collider on CollisionLayers within
 * 20 units whose Entity is tagged "stuhac" and has a BuffHolder receives BuffToBeAdded.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat;

namespace yaga.code.game.behaviours
{
  public class StuhacHoundBehaviour : YagaBehaviour
  {
    public LayerMask CollisionLayers;
    public Buff BuffToBeAdded;

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
      base.OnSelfEvent(eventId, eventArgs);

      if (eventId == (uint)YagaEventType.NPC_DEATH_START)
      {
        // The buffer holds ten results, so overlaps beyond the tenth are ignored; unused slots
        // stay null and are skipped by the check below.
        Collider2D[] colliders = new Collider2D[10];

        int nrContacts = Physics2D.OverlapCircleNonAlloc(transform.position, 20f, colliders, CollisionLayers);

        if (nrContacts > 0)
        {
          foreach (Collider2D collider2D in colliders)
          {
            if (collider2D)
            {
              Entity otherEntity = collider2D.GetComponent<Entity>();

              if(otherEntity != null && otherEntity.HasTag("stuhac"))
              {
                BuffHolder holder = collider2D.GetComponent<BuffHolder>();

                if (holder)
                {
                  //Apply buff
                  holder.AddBuff(BuffToBeAdded, null);
                }
              }
            }
          }
        }
      }
    }
  }
}
