// Stand-in for Unity's UnityEngine.AndroidJavaObject: the current activity; every call goes to the
// stand-in Java side (Stubs.AndroidService).
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            Stubs.AndroidService.Call(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Stubs.AndroidService.Call<T>(methodName, args);
        }
    }
}
