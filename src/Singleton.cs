/*
 * Lazily creates one shared instance of a plain class per type T, using its parameterless
 * constructor, on first access of instance.
 */
using UnityEngine;

public class Singleton<T> where T : class, new()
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
        _instance = new T();
    }
}
