/*
 * Lazily finds and caches the first loaded object of type T; the getter returns null while none
 * exists and searches again on the next access.
 */
using UnityEngine;
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

    protected static T s_instance;
    
	public static T instance
	{
		get
		{
			if( s_instance == null )
				s_instance = (T)FindObjectOfType(typeof(T));
			return s_instance;
		}
	}
	
}
