/*
 * Gives each subclass type its own static Instance, set by the first object to Awake. Later copies
 * destroy their GameObject, and isDontDestroy keeps the object across scene loads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public bool isDontDestroy = false;
    public static T Instance;

    protected virtual void Awake()
    {
        #region SetUpSingleton
        if (Instance == null)
        {
            Instance = this as T;
        }
        else
        {
            Destroy(gameObject);
        }

        if (isDontDestroy)
        {
            DontDestroyOnLoad(this.gameObject);
        }
        #endregion
    }
}
