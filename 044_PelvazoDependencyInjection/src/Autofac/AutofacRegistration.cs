/*
 * Wraps an Autofac registration builder so the library's fluent IRegistration calls reach Autofac.
 * Each method calls the matching Autofac builder method and wraps its result in a new
 * AutofacRegistration whose type arguments follow the builder Autofac returns. AsSelf,
 * AsSelfAndBaseTypes and AsImplementedInterfaces first check the builder's shape or activator data
 * and throw InvalidOperationException when it doesn't fit.
 */
namespace Pelvazo.DependencyInjection.Autofac
{
    using System;
    using System.Linq;
    using global::Autofac;
    using global::Autofac.Builder;
    using global::Autofac.Features.Scanning;
    using Pelvazo.Collections;

    internal class AutofacRegistration<TLimit, TActivatorData, TRegistrationStyle> : IAutofacRegistration<TLimit, TActivatorData, TRegistrationStyle>
    {
        public IRegistrationBuilder<TLimit, TActivatorData, TRegistrationStyle> RegistrationBuilder { get; }

        public AutofacRegistration(
            IRegistrationBuilder<TLimit, TActivatorData, TRegistrationStyle> registrationBuilder)
        {
            RegistrationBuilder = registrationBuilder;
        }

        public IRegistration AsSelf()
        {
            // Autofac offers AsSelf only for certain activator data and registration style pairs,
            // so the builder is matched against three shapes: scanning, concrete single
            // registrations such as those from RegisterType, and reflection-based dynamic ones
            // such as those from RegisterGeneric; anything else throws.
            IRegistration registration = RegistrationBuilder switch
            {
                IRegistrationBuilder<TLimit, ScanningActivatorData, DynamicRegistrationStyle> r => Registration(r
                    .AsSelf()),
                IRegistrationBuilder<TLimit, IConcreteActivatorData, SingleRegistrationStyle> r => Registration(r
                    .AsSelf()),
                IRegistrationBuilder<TLimit, ReflectionActivatorData, DynamicRegistrationStyle> r => Registration(r
                    .AsSelf()),
                _ => throw new InvalidOperationException("Can't register as self: wrong type of registration")
            };
            return registration;
        }

        public IRegistration As<TService>()
        {
            return Registration(RegistrationBuilder.As<TService>());
        }

        public IRegistration As(Type serviceType)
        {
            return Registration(RegistrationBuilder.As(serviceType));
        }

        public IRegistration Keyed<TService>(object key)
        {
            return Registration(RegistrationBuilder.Keyed<TService>(key));
        }

        public IRegistration Keyed(object key, Type serviceType)
        {
            return Registration(RegistrationBuilder.Keyed(key, serviceType));
        }

        public IRegistration AsSelfAndBaseTypes()
        {
            var activatorData = RegistrationBuilder.ActivatorData as IConcreteActivatorData ??
                                throw new InvalidOperationException(
                                    "Can't register as self and base types: wrong type of registration");
            // LimitType is the concrete type the registration creates; the chain built from it by
            // following BaseType is registered as services once SkipLast(1) drops its final
            // element. Only concrete activator data carries this, so scanning or open-generic
            // registrations throw.
            var baseTypes = activatorData.Activator.LimitType
                .Iterate(t => t.BaseType!)
                .SkipLast(1)
                .ToArray();
            
            return Registration(RegistrationBuilder.As(baseTypes));
        }

        /// <summary>
        /// Returns this unchanged: Autofac keeps every registration of a service and can resolve
        /// them together as IEnumerable&lt;T&gt;, so no flag is recorded, unlike the SimpleInjector
        /// registration.
        /// </summary>
        public IRegistration AsOneOfMany()
        {
            return this;
        }

        public IRegistration SingleInstance()
        {
            return Registration(RegistrationBuilder.SingleInstance());
        }

        public IRegistration InstancePerDependency()
        {
            return Registration(RegistrationBuilder.InstancePerDependency());
        }

        public IRegistration InstancePerLifetimeScope()
        {
            return Registration(RegistrationBuilder.InstancePerLifetimeScope());
        }

        public IRegistration ExternallyOwned()
        {
            return Registration(RegistrationBuilder.ExternallyOwned());
        }
        
        public IRegistration AsImplementedInterfaces()
        {
            var activatorData = RegistrationBuilder.ActivatorData as IConcreteActivatorData ??
                                throw new InvalidOperationException(
                                    "Can't register as self and base types: wrong type of registration");
            // Every interface of the limit type becomes a service, including IDisposable when
            // implemented; the SimpleInjector registration leaves IDisposable out.
            var interfaces = activatorData.Activator.LimitType.GetInterfaces().ToArray();
            
            return Registration(RegistrationBuilder.As(interfaces));
        }

        /// <summary>
        /// Same inference helper as in AutofacContainerBuilder, with its own type parameters so
        /// they can differ from the class's.
        /// </summary>
        private static AutofacRegistration<TLimit2, TActivatorData2, TRegistrationStyle2> Registration<TLimit2, TActivatorData2, TRegistrationStyle2>(
            IRegistrationBuilder<TLimit2, TActivatorData2, TRegistrationStyle2> registrationBuilder)
        {
            return new(registrationBuilder);
        }
    }
}
