// Stand-in support, not part of any SDK: the reset tests call for the Facebook stand-in.
namespace Stubs
{
    public static class FacebookService
    {
        public static void Reset()
        {
            Facebook.Unity.FB.IsInitialized = false;
        }
    }
}
