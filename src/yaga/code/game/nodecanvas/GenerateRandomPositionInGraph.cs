/*
 * Action that writes a random point near the agent's spawn position into RandomPos and always
 * succeeds. The spawn position is the agent's position recorded in OnInit.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace yaga.code.game.nodecanvas
{
    [Icon("yaga")]
    [Name("Generate a random position", 0)]
    [Category("Yaga")]
    public class GenerateRandomPositionInGraph : ActionTask
    {

        [BlackboardOnly]
        public BBParameter<Vector2> RandomPos;

        private Vector2 spawnPoint;
        
        protected override string OnInit()
        {
            spawnPoint = agent.transform.position;
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            RandomPos.value = GetRandomRoomLocation();
            
            EndAction(true);
        }

        private Vector2 GetRandomRoomLocation()
        {
            // Integer Random.Range returns -10 to 9, and integer division by 3 truncates toward
            // zero. Each axis offset is therefore a whole number from -3 to 3.
            int widthMinMax = 10;
            int lengthMinMax = 10;
            Vector2 roomCenter = spawnPoint;
            //generate a random position to spawn them at
            return new Vector2
            {
                x = roomCenter.x + (Random.Range(-widthMinMax, widthMinMax) / 3),
                y = roomCenter.y + (Random.Range(-lengthMinMax, lengthMinMax) / 3)
            };
        }
    }
    
    
}
