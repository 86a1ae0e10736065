public static class AdController
{
    public static bool AdmobFirstBanner = true;
    public static bool AdmobFirstInsterstitial = true;
    public static bool InterstitialLoaded;
    public static bool InterstitialShown;
    public static bool ShowAdTime;
}
