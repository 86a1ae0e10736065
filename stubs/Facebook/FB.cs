// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no Facebook app here. Init marks the SDK
// initialized and calls back; an app activation goes to the log.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => UnityEngine.Debug.Log("FB.ActivateApp: app activation sent");
    }
}
