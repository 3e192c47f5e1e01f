/*
 * Builds one Autofac lifetime scope, shared across the process, from which serialization
 * converters are resolved. It is created once, in the static field initializer. Classes with
 * registration attributes in three assemblies are registered first. Default registrations are then
 * applied over the same assemblies through a fixed assembly provider, and the resulting scope is
 * built.
 */
using System.Collections.Generic;
using Pelvazo.DependencyInjection;
using Pelvazo.DependencyInjection.Autofac;
using System.Reflection;
using ObmeDor.Serialization.Converters;
using Pelvazo.Reflection.Assemblies;
using ObmeDor.Serialization.Converters.Core;

namespace ObmeDor.UI.Resources.Serialization
{
    /// <summary>
    /// Autofac container to support
    /// serialized resource upgrades
    /// </summary>
    public class SerializationContainer
    {
        /// <summary>
        /// Singleton static instance of the container
        /// </summary>
        public static readonly ILifetimeScope Container = CreateContainer();

        private static ILifetimeScope CreateContainer()
        {
            // Each assembly is located through a type it contains. If two of these types share an
            // assembly, that assembly appears twice in the array.
            Assembly[] assemblies =
                {
                    typeof(IActionResultConverter).Assembly,
                    typeof(IAdditionalTablesSelectionConverter).Assembly,
                    typeof(SerializationContainer).Assembly,
                };

            var containerBuilder = new AutofacContainerBuilder();

            //Register any attributed types
            containerBuilder.RegisterAttributedClasses(assemblies);

            // Default registrations take an assembly provider rather than an array, so the same
            // array is wrapped in StaticAssemblyProvider.
            containerBuilder.DefaultRegistrations(new StaticAssemblyProvider(assemblies));

            return containerBuilder.Build();
        }

        /// <summary>
        /// Returns exactly the array it was given, in its original order.
        /// </summary>
        private class StaticAssemblyProvider : IPelvazoAssemblyProvider
        {
            public StaticAssemblyProvider(Assembly[] assemblies)
            {
                Assemblies = assemblies;
            }

            public IEnumerable<Assembly> Assemblies { get; }
        }
    }
}
