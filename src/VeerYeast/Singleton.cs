namespace VeerYeast
{
    /// <summary>
    /// Process-wide single instance of a plain class, created on first access.
    /// Used both as a base class (class X : Singleton&lt;X&gt;) and as Singleton&lt;X&gt;.Instance.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T _Instance;

        public static T Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new T();
                }
                return _Instance;
            }
        }
    }
}
