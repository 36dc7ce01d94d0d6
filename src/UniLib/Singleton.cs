/*
 * Lazily creates one T per type argument on first Instance access; Lazy's default mode makes that
 * creation thread-safe.
 */
using System;

namespace UniLib
{
    public class Singleton<T> where T : class, new()
    {
        private static readonly Lazy<T> _instance = new Lazy<T>(() => new T());

        public static T Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        private Singleton() { }
    }
}
