// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton<T>: one shared instance per type, made on first use.
namespace SA.Common.Pattern
{
    public abstract class Singleton<T> where T : class, new()
    {
        private static T sInstance;

        public static T Instance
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
