// Stands in for XLabs.Ioc: the static Resolver and the SimpleContainer that holds the registered instances.
using System;
using System.Collections.Concurrent;

namespace XLabs.Ioc
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;

        bool IsRegistered<T>() where T : class;
    }

    public static class Resolver
    {
        private static IResolver resolver;

        public static void SetResolver(IResolver resolver)
        {
            Resolver.resolver = resolver;
        }

        public static T Resolve<T>() where T : class
        {
            return Current.Resolve<T>();
        }

        public static bool IsRegistered<T>() where T : class
        {
            return Current.IsRegistered<T>();
        }

        private static IResolver Current
        {
            get
            {
                if (resolver == null)
                {
                    throw new InvalidOperationException("The resolver has not been set");
                }
                return resolver;
            }
        }
    }

    // Resolve gives the instance registered for the type, or null when there is none.
    public class SimpleContainer : IResolver
    {
        private readonly ConcurrentDictionary<Type, object> services = new ConcurrentDictionary<Type, object>();

        /// <summary>
        /// Registering a type again replaces its instance, and nothing is returned, where XLabs'
        /// container returns itself so that registrations can be chained.
        /// </summary>
        public void Register<T>(T instance) where T : class
        {
            services[typeof(T)] = instance;
        }

        public IResolver GetResolver()
        {
            return this;
        }

        public T Resolve<T>() where T : class
        {
            object instance;
            return services.TryGetValue(typeof(T), out instance) ? (T)instance : null;
        }

        public bool IsRegistered<T>() where T : class
        {
            return services.ContainsKey(typeof(T));
        }
    }
}
