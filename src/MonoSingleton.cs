/*
 * Gives each subclass T a lazily found scene instance, cached in a static field that is separate
 * for every T.
 */
using UnityEngine;

//=============================================================================
// MonoSingleton class:
//
// Use as a generic base to make your class into a MonoBehaviour singleton.
// The Instance accessor finds the existing object of type T in the scene.
//=============================================================================

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{

    static public T Instance // your singleton!
    {
        get
        {
            if( _instance == null ) 
            {
                // Searches only when the cache is null; a destroyed object compares equal to null
                // in Unity, so the next access searches again, and null comes back if no active T
                // exists.
                _instance = FindObjectOfType(typeof(T)) as T ;
            }
            
            return _instance;
        }
    }
	
    //-----------------------------------------------------------------------------

    static T _instance;

}
