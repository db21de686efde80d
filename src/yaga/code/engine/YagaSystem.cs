/*
 * Base MonoBehaviour for systems that holds back startup until Globals.Instance exists. Update
 * calls OnStart exactly once, then OnUpdate every frame after that. FixedUpdate calls
 * OnFixedUpdate only after the start has happened.
 */
using UnityEngine;
using yaga.code.engine.systems;
using yaga.code.game;
using yaga.code.game.utils;

namespace yaga.code.engine
{
	public class YagaSystem : MonoBehaviour
	{
        private bool isStarted = false;

        //Native Unity Monobehaviour's Lifecycle entries
        //-----------------------------------------------------------------
        void Awake()
		{
			isStarted = false;
		}

		void Update()
		{
			if (false == isStarted)
			{
                // Until globals exist, the whole frame is skipped, OnUpdate included, and this
                // check runs again next frame.
                if (!Globals.Instance)
                {
                    return;
                }

                OnStart();
                isStarted = true;
			}

			OnUpdate();
		}


        void FixedUpdate()
        {
            if (isStarted)
            {
                OnFixedUpdate();
            }
        }

        protected virtual void OnStart() {}
        protected virtual void OnUpdate() { }
        protected virtual void OnFixedUpdate() { }
    }
}
