/*
 * UI request payload that adds a UnityAction callback stored as OnQuit.
 */
using UnityEngine.Events;

namespace yaga.code.engine
{
	public class QuitMenuRequestedArgs : UIRequestedEventArgs
	{
		public UnityAction OnQuit;
	}
}
