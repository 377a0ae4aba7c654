using System;
using System.Collections.Generic;

namespace Rennolix.MvvmHelpers
{
    /// <summary>
    /// One service per type, registered at start and resolved by the view models that need it.
    /// </summary>
    public static class ServiceRegistry
    {
        private static readonly Dictionary<Type, object> s_services = new Dictionary<Type, object>();

        public static void Register<T>(T service)
        {
            s_services[typeof(T)] = service;
        }

        public static T Resolve<T>()
        {
            return (T)s_services[typeof(T)];
        }
    }
}
