/*
 * Keeps one object per type key in a locked dictionary. RegisterSingleton stores the instance
 * under typeof(T) and replaces any earlier entry. Resolve and TryResolve look up that exact T, so
 * an instance registered under a class is not found through one of its interfaces.
 */
using System;
using System.Collections.Generic;

namespace Melsatra
{
    // The service container: one instance per registered type, keyed by the generic type it was registered under.
    public static class SC
    {
        private static readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();

        public static void RegisterSingleton<T>(T instance)
        {
            lock (_singletons)
            {
                _singletons[typeof(T)] = instance;
            }
        }

        public static T Resolve<T>()
        {
            T value;
            if (!TryResolve(out value))
            {
                throw new InvalidOperationException("No service registered for " + typeof(T).FullName);
            }
            return value;
        }

        public static bool TryResolve<T>(out T value)
        {
            lock (_singletons)
            {
                object instance;
                if (_singletons.TryGetValue(typeof(T), out instance))
                {
                    // This cast can't fail, because entries are stored under the same T that they
                    // are read as.
                    value = (T)instance;
                    return true;
                }
            }
            value = default(T);
            return false;
        }
    }
}
