namespace AFramework
{
    /// <summary>
    /// Plain class singleton, created on first use.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T sInstance;

        public static T I
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new T();
                }
                return sInstance;
            }
        }
    }
}
