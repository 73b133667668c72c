// Stand-in for Autofac.Extras.DynamicProxy2 (the Autofac 3.x interception integration):
// EnableClassInterceptors() and InterceptedBy(...) over Castle.Core's DynamicProxy.
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.Builder;
using Autofac.Core;
using Castle.DynamicProxy;

namespace Autofac.Extras.DynamicProxy2
{
    public static class RegistrationExtensions
    {
        private const string InterceptorsKey = "Autofac.Extras.DynamicProxy2.InterceptorServices";
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        /// <summary>
        /// Makes the registration build a DynamicProxy subclass of its implementation type instead:
        /// the proxy's constructors take the interceptors first and then the original parameters
        /// (which Autofac keeps supplying as before). Only virtual members are intercepted.
        /// </summary>
        public static IRegistrationBuilder<TLimit, TActivatorData, TRegistrationStyle> EnableClassInterceptors<TLimit, TActivatorData, TRegistrationStyle>(
            this IRegistrationBuilder<TLimit, TActivatorData, TRegistrationStyle> registration)
            where TActivatorData : ConcreteReflectionActivatorData
        {
            if (registration == null)
                throw new ArgumentNullException("registration");
            var activatorData = registration.ActivatorData;
            activatorData.ImplementationType = Generator.ProxyBuilder.CreateClassProxyType(
                activatorData.ImplementationType, Type.EmptyTypes, ProxyGenerationOptions.Default);

            // Read when the component is activated, so services added later by InterceptedBy count.
            var metadata = registration.RegistrationData.Metadata;
            registration.WithParameter(new ResolvedParameter(
                (parameter, context) => parameter.Position == 0 && parameter.ParameterType == typeof(IInterceptor[]),
                (parameter, context) => InterceptorServices(metadata).Select(service => (IInterceptor)context.ResolveService(service)).ToArray()));
            return registration;
        }

        /// <summary>Intercepts the component with the interceptors registered as these service types, in this order.</summary>
        public static IRegistrationBuilder<TLimit, TActivatorData, TStyle> InterceptedBy<TLimit, TActivatorData, TStyle>(
            this IRegistrationBuilder<TLimit, TActivatorData, TStyle> builder, params Type[] interceptorServiceTypes)
        {
            if (interceptorServiceTypes == null)
                throw new ArgumentNullException("interceptorServiceTypes");
            return InterceptedBy(builder, interceptorServiceTypes.Select(type => (Service)new TypedService(type)).ToArray());
        }

        public static IRegistrationBuilder<TLimit, TActivatorData, TStyle> InterceptedBy<TLimit, TActivatorData, TStyle>(
            this IRegistrationBuilder<TLimit, TActivatorData, TStyle> builder, params Service[] interceptorServices)
        {
            if (builder == null)
                throw new ArgumentNullException("builder");
            if (interceptorServices == null || interceptorServices.Any(service => service == null))
                throw new ArgumentNullException("interceptorServices");
            var metadata = builder.RegistrationData.Metadata;
            metadata[InterceptorsKey] = InterceptorServices(metadata).Concat(interceptorServices).ToArray();
            return builder;
        }

        private static IEnumerable<Service> InterceptorServices(IDictionary<string, object> metadata)
        {
            object services;
            return metadata.TryGetValue(InterceptorsKey, out services) ? (IEnumerable<Service>)services : Enumerable.Empty<Service>();
        }
    }
}
