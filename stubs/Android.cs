// Plain stand-in for Unity's Android bridge, written here from the game's calls. The one class it knows,
// com.unity3d.player.UnityPlayer, serves currentActivity: the ad SDK stand-in of AdSdk.cs. Any other class,
// field or method throws, as a missing Java member would.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal object target;

        public void Call(string methodName, params object[] args)
        {
            var method = target?.GetType().GetMethod(methodName);
            if (method == null || method.GetParameters().Length != args.Length)
            {
                throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            }
            method.Invoke(target, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            if (className != "com.unity3d.player.UnityPlayer")
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName != "currentActivity")
            {
                throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            }
            return (T)(object)new AndroidJavaObject { target = AdSdk.AdActivity.current };
        }
    }
}
