// Stand-in for Unity's UnityEngine.AndroidJavaClass: only UnityPlayer.currentActivity, the Java side
// of the Android build (see Stubs.AndroidService).
using System;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        private readonly string m_ClassName;

        public AndroidJavaClass(string className)
        {
            m_ClassName = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity"
                && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject();
            }
            throw new NotSupportedException("stand-in has no static " + m_ClassName + "." + fieldName);
        }
    }
}
