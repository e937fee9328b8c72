/*
 * Stand-in for the Unity engine's Android bridge. AndroidJavaClass / AndroidJavaObject calls reach
 * the C# class whose full name is the Java class's name (the phone side's stand-ins, here in
 * stubs/); UnityPlayer.UnitySendMessage is how that side answers, delivered on a later frame as
 * SendMessage to the object of that name.
 */
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected Type javaClass;

        protected object Call(string methodName, object[] args)
        {
            MethodInfo m = javaClass.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
            if (m == null) { throw new MissingMethodException(javaClass.FullName, methodName); }
            return m.Invoke(null, args);
        }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Call(methodName, args); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            javaClass = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            if (javaClass == null) { throw new TypeLoadException("no Java class " + className); }
        }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnityEngine.World.messages.Add(new[] { gameObjectName, methodName, message });
        }
    }
}
