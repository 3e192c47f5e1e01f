/*
 * Checks the convention registrations added on top of the attributed ones. These cover an
 * interface and its implementation found by scanning, a class that opts out, and an interface
 * whose implementations resolve as a collection. They also cover Maybe<T> for present and absent
 * services, and two disposable singletons registered by their interfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection.SimpleInjector;
using Pelvazo.Reflection.Assemblies;
using Xunit;

namespace Pelvazo.DependencyInjection.Tests
{
    public interface IConventionService { }
    public class ConventionService : IConventionService { }

    public class ConventionUser
    {
        public ConventionUser(IConventionService service) => Service = service;

        public IConventionService Service { get; }
    }

    [NoAutomaticRegistration] public class ManualOnly { }

    [RegisterAllImplementations] public interface IStep { }
    public class FirstStep : IStep { }
    public class SecondStep : IStep { }

    public interface IFirstDisposableService { }
    public interface ISecondDisposableService { }
    public class FirstDisposableComponent : IFirstDisposableService, IDisposable { public void Dispose() { } }
    public class SecondDisposableComponent : ISecondDisposableService, IDisposable { public void Dispose() { } }

    public class DefaultRegistrationTests
    {
        private class TestAssemblies : IPelvazoAssemblyProvider
        {
            /// <summary>
            /// Limits convention scanning to this test assembly.
            /// </summary>
            public IEnumerable<Assembly> Assemblies => new[] { typeof(DefaultRegistrationTests).Assembly };
        }

        [Theory]
        [MemberData(nameof(AttributedRegistrationTests.Builders), MemberType = typeof(AttributedRegistrationTests))]
        public void Unregistered_classes_and_interfaces_resolve_by_the_conventions(string kind)
        {
            var builder = AttributedRegistrationTests.Create(kind);
            // The conventions are added after the attributed classes that Create has already
            // registered.
            builder.DefaultRegistrations(new TestAssemblies());
            using var container = builder.Build();

            // ConventionService is never registered explicitly, so the conventions must supply it
            // to satisfy ConventionUser's constructor.
            Assert.IsType<ConventionService>(container.Resolve<ConventionUser>().Service);
            // NoAutomaticRegistration keeps ManualOnly out of the container.
            Assert.False(container.IsRegistered(typeof(ManualOnly)));
            // Both IStep implementations must appear. Sorting by name makes the check independent
            // of resolution order.
            Assert.Equal(new[] { "FirstStep", "SecondStep" },
                container.Resolve<IEnumerable<IStep>>().Select(s => s.GetType().Name).OrderBy(n => n));
        }

        // Autofac only: Simple Injector resolves reference types only, and Maybe<T> is a struct.
        [Fact]
        public void Maybe_holds_a_registered_service_and_nothing_for_an_unregistered_one()
        {
            var builder = AttributedRegistrationTests.Create("Autofac");
            builder.RegisterMaybe();
            using var container = builder.Build();

            // ISingleService is a single instance registered through its attribute, so the Maybe
            // must wrap that same instance.
            var present = container.Resolve<Maybe<ISingleService>>();
            Assert.True(present.HasValue);
            Assert.Same(container.Resolve<ISingleService>(), present.Value);
            // IAbsentService has no registered implementation, so the resolved Maybe is empty
            // rather than the call throwing.
            Assert.False(container.Resolve<Maybe<IAbsentService>>().HasValue);
        }

        [Fact]
        public void Two_disposable_components_registered_as_their_interfaces_each_resolve()
        {
            // This bare builder has no attributed or convention registrations.
            var builder = new SimpleInjectorContainerBuilder();
            // Both classes also implement IDisposable. The test expects both registrations by
            // implemented interfaces to build and to resolve each class by its own interface.
            builder.RegisterType<FirstDisposableComponent>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<SecondDisposableComponent>().AsImplementedInterfaces().SingleInstance();
            using var container = builder.Build();

            Assert.IsType<FirstDisposableComponent>(container.Resolve<IFirstDisposableService>());
            Assert.IsType<SecondDisposableComponent>(container.Resolve<ISecondDisposableService>());
        }
    }
}
