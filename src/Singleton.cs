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
            if (Singleton<T>._instance == null)
            {
                Singleton<T>.Initialize();
            }
            return Singleton<T>._instance;
        }
    }
    private static void Initialize()
    {
        Singleton<T>._instance = new T();
    }
}
