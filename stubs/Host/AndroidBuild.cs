// Stand-in for the Android OS class android.os.Build that HttpApiModule reads through AndroidJavaClass (the device is not rebuilt).
namespace android.os
{
    public static class Build
    {
        public static string BRAND = "ZendeBex";
        public static string MODEL = "Host";
    }
}
