namespace VeerYeast
{
    /// <summary>
    /// Plays a sound file through the host app's Java helper (AndroidSDK.HelperClass). Does
    /// nothing while the helper is not set up.
    /// </summary>
    public class AndroidNativeSound : Singleton<AndroidNativeSound>
    {
        public void PlaySound(string path)
        {
            if (AndroidSDK.HelperClass != null)
            {
                AndroidSDK.HelperClass.CallStatic("PlaySound", path);
            }
        }
    }
}
