/*
 * Extension methods for an Autofac ContainerBuilder that wire decorator chains, composites,
 * Serilog enrichers and self-disposing child scopes. The decorator helpers take registrations
 * ordered from innermost to outermost. Each registration is named after the decorated service plus
 * its index through DecoratedName, and every later registration receives the previous one by that
 * name in its constructor. The outermost registration is returned so callers can keep configuring
 * it. The public overloads, taking types or params arrays, funnel into one private method per
 * flavour, closed or open generic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Pelvazo.Collections;

namespace Pelvazo.Autofac
{
    public static partial class AutofacExtensions
    {
        public static IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle>
            RegisterDecorated<T>(this ContainerBuilder builder, params Type[] insideOutTypes)
        {
            return RegisterDecorated<T>(builder, insideOutTypes.AsEnumerable());
        }

        public static IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle>
            RegisterDecorated<T>(this ContainerBuilder builder, IEnumerable<Type> insideOutTypes)
        {
            // Each type is registered here, but Select is lazy: the private overload's ToArray is
            // what makes these RegisterType calls run, in the order given.
            return RegisterDecorated<T>(insideOutTypes.Select(t => (IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle>)builder.RegisterType(t)));
        }

        public static IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle>
            RegisterDecorated<T>(this ContainerBuilder builder, params IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle>[] insideOutTypeRegistrations)
        {
            return RegisterDecorated<T>(insideOutTypeRegistrations.AsEnumerable());
        }

        /// <summary>
        /// Each registration is exposed as its own concrete type and as a named T service; only the
        /// named services link the chain, and nothing here registers the plain T service.
        /// </summary>
        private static IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle>
            RegisterDecorated<T>(IEnumerable<IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle>> insideOutTypeRegistrations)
        {
            // For types [A, B, C] with T = Ns.IFoo, A is named Ns.IFoo_0 and gets default(T) for
            // its T parameter (null for a reference type). B is Ns.IFoo_1 and gets Ns.IFoo_0, C is
            // Ns.IFoo_2 and gets Ns.IFoo_1, and C's builder is returned. ToArray applies every
            // step before Last picks the outermost; an empty input makes Last throw
            // InvalidOperationException.
            return
                insideOutTypeRegistrations
                    .Select(
                        (registration, i) =>
                            registration
                                .AsSelf()
                                .Named<T>(DecoratedName<T>(i))
                                .WithTypedParameter(
                                    typeof(T),
                                    (p, c) => i == 0
                                        ? (object)default(T)
                                        : c.ResolveNamed<T>(
                                            DecoratedName<T>(i - 1))))
                    .ToArray()
                    .Last();
        }

        public static IRegistrationBuilder<object, ReflectionActivatorData, DynamicRegistrationStyle>
            RegisterGenericDecorated(
                this ContainerBuilder builder,
                Type openGenericInterface,
                params Type[] insideOutOpenGenericTypes)
        {
            return builder.RegisterGenericDecorated(openGenericInterface, insideOutOpenGenericTypes.AsEnumerable());
        }

        public static IRegistrationBuilder<object, ReflectionActivatorData, DynamicRegistrationStyle>
            RegisterGenericDecorated(
                this ContainerBuilder builder,
                Type openGenericInterface,
                IEnumerable<Type> insideOutOpenGenericTypes)
        {
            // ToArray registers every type before the chain is built, in the order given.
            return RegisterGenericDecorated(openGenericInterface, insideOutOpenGenericTypes.Select(builder.RegisterGeneric).ToArray());
        }

        public static IRegistrationBuilder<object, ReflectionActivatorData, DynamicRegistrationStyle>
            RegisterGenericDecorated(
                this ContainerBuilder builder,
                Type openGenericInterface,
                params IRegistrationBuilder<object, ReflectionActivatorData, DynamicRegistrationStyle>[] insideOutOpenGenericRegistrations)
        {
            return RegisterGenericDecorated(openGenericInterface, insideOutOpenGenericRegistrations.AsEnumerable());
        }

        /// <summary>
        /// The injected parameter is the one whose type equals the closed form of
        /// openGenericInterface that the constructor's declaring type implements. Single throws if
        /// that type implements the open interface zero times or more than once. The value is
        /// resolved by name as openGenericInterface closed over the parameter's own generic
        /// arguments, so a closed handler parameter pulls the same closed handler from the previous
        /// link.
        /// </summary>
        private static IRegistrationBuilder<object, ReflectionActivatorData, DynamicRegistrationStyle>
            RegisterGenericDecorated(
                Type openGenericInterface,
                IEnumerable<IRegistrationBuilder<object, ReflectionActivatorData, DynamicRegistrationStyle>> insideOutOpenGenericRegistrations)
        {
            // Every registration is named under the open interface by its original index. Skip(1)
            // leaves the innermost without an injected inner, and for the rest
            // previousRegistrationIndex, counted after the skip, equals the original index minus
            // one. For [A, B, C], B resolves the name ending _0, C the one ending _1, and C's
            // builder is returned. With fewer than two registrations Last has nothing to return
            // and throws.
            return
                insideOutOpenGenericRegistrations
                    .Select((registration, i) => registration.AsSelf().Named(DecoratedName(openGenericInterface, i), openGenericInterface))
                    .Skip(1)
                    .Select(
                        (registration, previousRegistrationIndex) =>
                            registration
                                .WithParameter(
                                    (info, context) => info.Member.DeclaringType?.GetInterfaces().Single(i => i.IsGenericType && i.GetGenericTypeDefinition() == openGenericInterface) == info.ParameterType,
                                    (info, context) => context.ResolveNamed(DecoratedName(openGenericInterface, previousRegistrationIndex), openGenericInterface.MakeGenericType(info.ParameterType.GetGenericArguments()))))
                    .Last();
        }

        private static string DecoratedName<T>(int i)
        {
            return DecoratedName(typeof (T), i);
        }

        private static string DecoratedName(Type type, int i)
        {
            // Service Ns.IFoo at index 2 gives "Ns.IFoo_2"; registration and resolution both build
            // names here, so they always agree.
            return $"{type.FullName}_{i}";
        }

        public static IRegistrationBuilder<TService, ConcreteReflectionActivatorData, SingleRegistrationStyle>
            WithTypedParameter<TService>(this IRegistrationBuilder<TService, ConcreteReflectionActivatorData, SingleRegistrationStyle> registrationBuilder, Type type, Func<ParameterInfo, IComponentContext, object> valueProvider)
        {
            return registrationBuilder.WithParameter(ParameterType(type), valueProvider);
        }

        /// <summary>
        /// Matches only parameters whose declared type equals type exactly; a parameter typed as a
        /// base or derived type is not filled.
        /// </summary>
        private static Func<ParameterInfo, IComponentContext, bool> ParameterType(Type type)
        {
            return (info, context) => info.ParameterType == type;
        }

        public static IRegistrationBuilder<TService, SimpleActivatorData, SingleRegistrationStyle> AsSelfAndBaseTypes<TService>(this IRegistrationBuilder<TService, SimpleActivatorData, SingleRegistrationStyle> registration)
        {
            // Walks from the activator's LimitType along BaseType using Iterate and drops the
            // final element of that sequence. Whatever remains becomes the service list passed to
            // As.
            var baseTypes =
                registration
                    .ActivatorData
                    .Activator
                    .LimitType
                    .Iterate(t => t.BaseType)
                    .SkipLast(1)
                    .ToArray();

            return registration.As(baseTypes);
        }

        public static IRegistrationBuilder<TComposite, ConcreteReflectionActivatorData, SingleRegistrationStyle>
            RegisterComposite<TInterface, TComposite>(this ContainerBuilder builder, params Type[] innerTypes)
        {
            // An empty innerTypes passes this check and gives the composite an empty sequence.
            if (!innerTypes.All(t => typeof (TInterface).IsAssignableFrom(t)))
            {
                throw new ArgumentException("All inner types must implement " + typeof (TInterface).FullName);
            }

            // Only a constructor parameter typed exactly IEnumerable<TInterface> is filled. The
            // Select is lazy, so each inner type is resolved by its concrete type, in the order
            // given, every time the composite enumerates the sequence. Each inner type must
            // therefore be registered as itself.
            return builder
                .RegisterType<TComposite>()
                .WithParameter(
                    new ResolvedParameter(
                        (info, context) => info.ParameterType == typeof (IEnumerable<TInterface>),
                        (info, context) => innerTypes.Select(t => (TInterface)context.Resolve(t))));
        }

        /// <summary>
        /// T is exposed only under the enricher interface, not as itself.
        /// </summary>
        public static IRegistrationBuilder<T, ConcreteReflectionActivatorData, SingleRegistrationStyle> RegisterEnricher<T>(this ContainerBuilder builder) where T : Serilog.Core.ILogEventEnricher
        {
            return
                builder
                    .RegisterType<T>()
                    .As<Serilog.Core.ILogEventEnricher>();
        }

        public static IRegistrationBuilder<Serilog.Core.ILogEventEnricher, SimpleActivatorData, SingleRegistrationStyle> RegisterSimplePropertyEnricher(
            this ContainerBuilder builder,
            string name,
            object value)
        {
            // The false flag keeps value as given rather than destructuring it, and the one
            // instance is shared by every resolve.
            Serilog.Core.ILogEventEnricher enricher = new Serilog.Core.Enrichers.PropertyEnricher(name, value, false);
            return
                builder
                    .RegisterInstance(enricher)
                    .As<Serilog.Core.ILogEventEnricher>();
        }

        public static IRegistrationBuilder<Serilog.Core.ILogEventEnricher, SimpleActivatorData, SingleRegistrationStyle> RegisterDestructuredPropertyEnricher(
            this ContainerBuilder builder,
            string name,
            object value)
        {
            // Differs from the simple variant only in the true flag, which asks Serilog to
            // destructure value into its properties.
            Serilog.Core.ILogEventEnricher enricher = new Serilog.Core.Enrichers.PropertyEnricher(name, value, true);
            return
                builder
                    .RegisterInstance(enricher)
                    .As<Serilog.Core.ILogEventEnricher>();
        }

        public static ILifetimeScope BeginAutoDisposingLifetimeScope(this ILifetimeScope parentLifetimeScope, Action<ContainerBuilder> configurationAction)
        {
            var lifetimeScope = parentLifetimeScope.BeginLifetimeScope(configurationAction);
            // The child is handed to the parent's disposer, so it is disposed no later than the
            // parent even if the caller never disposes it.
            parentLifetimeScope.Disposer.AddInstanceForDisposal(lifetimeScope);
            return lifetimeScope;
        }
    }
}
