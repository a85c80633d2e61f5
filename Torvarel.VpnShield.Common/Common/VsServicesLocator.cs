/*
 * Resolves a service contract to one shared instance. GetService looks the contract up in a locked
 * cache. On a miss, FindImplementation scans loaded assemblies for a VsServiceAttribute naming
 * that contract, and the implementation is then created and cached. The lock spans both lookup and
 * creation, so concurrent first calls create a single instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Torvarel.VpnShield.Common
{
    /// <summary>
    /// Names the implementation of a service contract.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class VsServiceAttribute : Attribute
    {
        public VsServiceAttribute(Type contract, Type implementation)
        {
            Contract = contract;
            Implementation = implementation;
        }

        public Type Contract { get; private set; }
        public Type Implementation { get; private set; }
    }

    /// <summary>
    /// Keeps one instance per contract, made through the implementation's private constructor the
    /// first time it is asked for.
    /// </summary>
    public static class VsServicesLocator
    {
        private static readonly object Locker = new object();
        private static readonly Dictionary<Type, object> Services = new Dictionary<Type, object>();

        public static T GetService<T>() where T : class
        {
            lock (Locker)
            {
                object service;
                if (!Services.TryGetValue(typeof(T), out service))
                {
                    // Passing true lets Activator use a non-public constructor. If
                    // FindImplementation throws, nothing is cached and the next call searches
                    // again.
                    service = Activator.CreateInstance(FindImplementation(typeof(T)), true);
                    Services[typeof(T)] = service;
                }

                // The cast throws InvalidCastException when the named implementation does not
                // implement or derive from T.
                return (T)service;
            }
        }

        private static Type FindImplementation(Type contract)
        {
            var self = typeof(VsServiceAttribute).Assembly;
            // Only this assembly and assemblies that reference it by simple name are scanned, in
            // load order, and the first matching attribute wins. An assembly not yet loaded is
            // never searched.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()
                .Where(item => item == self || item.GetReferencedAssemblies().Any(name => name.Name == self.GetName().Name)))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // Types that failed to load come back as null and are dropped, so the
                    // remaining types can still be checked.
                    types = ex.Types.Where(item => item != null).ToArray();
                }

                foreach (var type in types)
                {
                    var attribute = type.GetCustomAttribute<VsServiceAttribute>();
                    if (attribute != null && attribute.Contract == contract)
                    {
                        return attribute.Implementation;
                    }
                }
            }

            throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "No service implements {0}.", contract));
        }
    }
}
