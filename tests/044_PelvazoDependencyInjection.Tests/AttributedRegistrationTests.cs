/*
 * Declares services marked with lifetime attributes and checks that scanning the assembly
 * registers each one with the lifetime and service types its attribute gives. Create is shared
 * with the other registration tests. It picks the container kind by name and scans this whole
 * assembly, so every attributed class here is registered in each test that uses it.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.DependencyInjection.SimpleInjector;
using Xunit;

namespace Pelvazo.DependencyInjection.Tests
{
    public interface ISingleService { }
    [SingleInstance] public class SingleComponent : ISingleService { }

    public interface IPerDependencyService { }
    [InstancePerDependency] public class PerDependencyComponent : IPerDependencyService { }

    public interface IScopedService { }
    [InstancePerLifetimeScope] public class ScopedComponent : IScopedService { }

    public interface IListedService { }
    public interface IUnlistedService { }
    /// <summary>
    /// As limits the services to IListedService, so IUnlistedService stays unregistered.
    /// </summary>
    [SingleInstance(As = [typeof(IListedService)])] public class ListedComponent : IListedService, IUnlistedService { }

    public interface IHiddenService { }
    /// <summary>
    /// This class is registered only as itself, not under IHiddenService.
    /// </summary>
    [SingleInstance(AsImplementedInterfaces = false)] public class SelfOnlyComponent : IHiddenService { }

    public interface IKeyedService { }
    /// <summary>
    /// Keyed registrations can be reached only through an index by key, not as a plain
    /// IKeyedService.
    /// </summary>
    [InstancePerDependency(Key = "first", As = [typeof(IKeyedService)])] public class FirstKeyedComponent : IKeyedService { }
    [InstancePerDependency(Key = "second", As = [typeof(IKeyedService)])] public class SecondKeyedComponent : IKeyedService { }

    /// <summary>
    /// No implementation is registered, so the Maybe test can resolve something absent.
    /// </summary>
    public interface IAbsentService { }

    public class AttributedRegistrationTests
    {
        /// <summary>
        /// These are the container kinds for theories; each value is passed to Create.
        /// </summary>
        public static IEnumerable<object[]> Builders => new[] { new object[] { "Autofac" }, new object[] { "SimpleInjector" } };

        internal static ContainerBuilder Create(string kind)
        {
            // Any name other than "Autofac" gives the Simple Injector builder.
            ContainerBuilder builder = kind == "Autofac" ? new AutofacContainerBuilder() : new SimpleInjectorContainerBuilder();
            builder.RegisterAttributedClasses(typeof(AttributedRegistrationTests).Assembly);
            return builder;
        }

        // Simple Injector only: on Autofac the registration is the attribute library's own work.
        [Fact]
        public void Each_attributed_class_resolves_with_the_lifetime_and_services_its_attribute_gives()
        {
            using var container = Create("SimpleInjector").Build();

            var single = container.Resolve<ISingleService>();
            Assert.IsType<SingleComponent>(single);
            Assert.Same(single, container.Resolve<ISingleService>());
            // The concrete class is registered too, and it shares the one instance.
            Assert.Same(single, container.Resolve<SingleComponent>());

            Assert.NotSame(container.Resolve<IPerDependencyService>(), container.Resolve<IPerDependencyService>());

            // Scoped instances are shared within one lifetime scope and are new in the next scope.
            IScopedService first;
            using (var scope = container.BeginLifetimeScope())
            {
                first = scope.Resolve<IScopedService>();
                Assert.Same(first, scope.Resolve<IScopedService>());
            }
            using (var scope = container.BeginLifetimeScope())
            {
                Assert.NotSame(first, scope.Resolve<IScopedService>());
            }

            Assert.IsType<ListedComponent>(container.Resolve<IListedService>());
            Assert.False(container.IsRegistered(typeof(IUnlistedService)));

            Assert.Same(container.Resolve<SelfOnlyComponent>(), container.Resolve<SelfOnlyComponent>());
            Assert.False(container.IsRegistered(typeof(IHiddenService)));

            // The index resolves by key, and an unknown key gives false rather than an exception.
            var keyed = container.Resolve<IIndex<string, IKeyedService>>();
            Assert.IsType<FirstKeyedComponent>(keyed["first"]);
            Assert.IsType<SecondKeyedComponent>(keyed["second"]);
            Assert.False(keyed.TryGetValue("third", out _));
            Assert.False(container.IsRegistered(typeof(IKeyedService)));
        }
    }
}
