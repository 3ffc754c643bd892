using UnityEngine;

/// <summary>
/// Android platform SDK.
/// </summary>
public static class AndroidSDK
{
    /// <summary>
    /// Java class name.
    /// </summary>
    private const string JAVA_CLASS_NAME = "com.solbedex.veervr.unity.VEUnityHelper";

    /// <summary>
    /// The helper class.
    /// </summary>
    public static AndroidJavaClass HelperClass;

    /// <summary>
    /// Android SDK init.
    /// </summary>
    public static void AndroidHelperInit()
    {
        // Creates the Java class wrapper once and keeps it for every later bridge call.
        if (HelperClass == null)
        {
            // The Java class name must exist in the host app; the wrapper resolves it when it is
            // created.
            HelperClass = new AndroidJavaClass(JAVA_CLASS_NAME);
            if (null == HelperClass)
            {
                BelnoRex.LogError("Android helper class cannot be created : " + JAVA_CLASS_NAME);
            }
        }
    }
}
