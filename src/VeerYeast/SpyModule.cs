namespace VeerYeast
{
    /// <summary>
    /// 统计模块: the analytics module. Events go to the host app through Spy.
    /// </summary>
    public class SpyModule : Singleton<SpyModule>, IModule
    {
        public void LoadModule()
        {
        }

        public void UnloadModule()
        {
        }
    }

    public static class Spy
    {
        /// <summary>
        /// Sends a Mixpanel event to the host. param holds key, value pairs; a pair whose key is
        /// not a string, or whose value is not an int, string, float or bool, is left out.
        /// </summary>
        public static void MixpanelEvent(string ev, params object[] param)
        {
            JSONObject json = new JSONObject();
            for (int i = 0; i < param.Length - 1; i += 2)
            {
                string key = param[i] as string;
                if (key == null)
                {
                    continue;
                }

                object value = param[i + 1];
                if (value is int)
                {
                    json.AddField(key, (int)value);
                }
                else if (value is string)
                {
                    json.AddField(key, (string)value);
                }
                else if (value is float)
                {
                    json.AddField(key, (float)value);
                }
                else if (value is bool)
                {
                    json.AddField(key, (bool)value);
                }
            }

            App.PlatformServiceSDK.NativeMixpanelEvent(ev, json.ToString(false));
        }
    }
}
