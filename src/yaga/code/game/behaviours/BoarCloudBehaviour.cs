/*
 * Gives Ivan a buff when he enters the cloud. Each frame until the buff has been given, it checks
 * a circle of CollisionRadius on CollisionLayers; once a hit Ivan with a BuffHolder receives the
 * buff, checks stop for good.
 */
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours
{
    class BoarCloudBehaviour : YagaBehaviour
    {
	    public LayerMask CollisionLayers;
	    
	    public float CollisionRadius = 0.3f;
	    
	    public Buff Buff;

	    private Collider2D[] hits;
	    private bool buffAdded;
	    
        public BoarCloudBehaviour()
        {
        }

        void Start()
        {
        }

        void Update()
        {
            if (!buffAdded)
            {
                CheckHit();
            }
        }
        
        private void CheckHit()
        {
	        if (hits == null)
	        {
		        // The buffer holds 10 colliders, so OverlapCircleNonAlloc reports at most 10 per
		        // check.
		        hits = new Collider2D[10];
	        }
	        
	        var count = Physics2D.OverlapCircleNonAlloc(transform.position, CollisionRadius, hits, CollisionLayers);
	        if (count > 0)
	        {
		        // Only the first count entries are walked; later ones can be left from earlier
		        // frames. Several Ivan hits in one pass each add the buff.
		        for (int i = 0; i < count; i++)
		        {
			        var hit = hits[i];
			        if (!hit)
						continue;
			        
			        Entity entity = hit.GetComponent<Entity>();
			        if (entity != null && entity.EntityName == Strings.CharacterNames.Ivan)
			        {
				        BuffHolder holder = hit.GetComponent<BuffHolder>();
				        if (holder)
				        {
					        // Setting the flag stops the Update checks from the next frame on, but
					        // not the rest of this pass.
					        buffAdded = true;
							holder.AddBuff(Buff);
				        }
			        }
		        }
	        }
        }
    }
}
