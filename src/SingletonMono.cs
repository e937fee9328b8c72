/*
 * Finds the scene's component of type T on first access and caches it. It searches again whenever
 * the cached reference is null or destroyed, since Unity treats a destroyed object as null.
 */
using UnityEngine;

public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;
    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                Initialize();
            }
            return _instance;
        }
    }

    private static void Initialize()
    {
        if (_instance != null)
        {
            Destroy(_instance.gameObject);
        }
        _instance = FindObjectOfType<T>();
    }
}
