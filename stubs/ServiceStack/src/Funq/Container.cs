// Stand-in for Funq (the IoC container bundled with ServiceStack v3, not served by NuGet):
// registrations of instances by type, an optional IContainerAdapter
// consulted for types with no registration, and the ResolutionException it throws.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using ServiceStack.Configuration;

namespace Funq
{
    public class Container
    {
        private readonly ConcurrentDictionary<Type, Lazy<object>> registrations = new ConcurrentDictionary<Type, Lazy<object>>();

        /// <summary>Asked for every type that has no registration of its own.</summary>
        public IContainerAdapter Adapter { get; set; }

        public void Register<TService>(TService instance)
        {
            registrations[typeof(TService)] = new Lazy<object>(() => instance);
        }

        public TService Resolve<TService>()
        {
            object registered;
            if (TryGetRegistered(typeof(TService), out registered))
                return (TService)registered;
            if (Adapter != null)
                return Adapter.Resolve<TService>();
            throw new ResolutionException(typeof(TService));
        }

        public object Resolve(Type type)
        {
            try
            {
                return ResolveMethod.MakeGenericMethod(type).Invoke(this, null);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Looks at this container's own registrations only, never at the adapter.</summary>
        internal bool TryGetRegistered(Type type, out object instance)
        {
            Lazy<object> entry;
            instance = registrations.TryGetValue(type, out entry) ? entry.Value : null;
            return entry != null;
        }

        /// <summary>
        /// Builds an instance of a type nobody registered (a service class) through its widest
        /// constructor, every parameter resolved through Resolve (registrations, then the adapter).
        /// </summary>
        internal object CreateAutoWired(Type type)
        {
            object registered;
            if (TryGetRegistered(type, out registered))
                return registered;
            ConstructorInfo widest = null;
            foreach (var ctor in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (widest == null || ctor.GetParameters().Length > widest.GetParameters().Length)
                    widest = ctor;
            if (widest == null)
                throw new ResolutionException(type);
            var parameters = widest.GetParameters();
            var args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
                args[i] = Resolve(parameters[i].ParameterType);
            return widest.Invoke(args);
        }

        private static readonly MethodInfo ResolveMethod = typeof(Container).GetMethod("Resolve", Type.EmptyTypes);
    }

    public class ResolutionException : Exception
    {
        public ResolutionException(Type missingServiceType)
            : base(string.Format("Required dependency of type {0} could not be resolved.", missingServiceType.FullName))
        {
        }

        public ResolutionException(string message) : base(message)
        {
        }
    }
}
