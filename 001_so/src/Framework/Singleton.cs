namespace so.Framework.Singletons
{
    /// <summary>
    /// One shared instance of T, made on first use.
    /// </summary>
    public static class Singleton<T> where T : new()
    {
        private static readonly T instance = new T();

        public static T Instance
        {
            get { return instance; }
        }
    }
}
