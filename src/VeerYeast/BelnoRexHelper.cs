namespace VeerYeast
{
    /// <summary>
    /// Sets up the BelnoRex logger when the app starts (App.Awake).
    /// </summary>
    public class BelnoRexHelper : MonoSingleton<BelnoRexHelper>
    {
        /// <summary>
        /// Console output on, every tag printed except those added as forbidden.
        /// </summary>
        public void InitDebug()
        {
            BelnoRex.SetEnableLog(true);
            BelnoRex.SetDebugLogMode(BelnoRex.LogMode.ForbidTagMode);
        }
    }
}
