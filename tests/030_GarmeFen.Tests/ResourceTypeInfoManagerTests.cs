/*
 * Builds the resource type info manager from an Autofac container over four assemblies and
 * publishes it in ResourceTypeInfoManager.Instance. The test assembly is among them so that its
 * Shelf type gets registered. Other test classes call Install from their constructors because
 * creating resources reads the static instance. The tests then check schema versions of new
 * resources, lookup of unknown type names, and the parent-child rules, both direct and through
 * intermediate containers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Themes;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Reflection.Assemblies;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // As the portal's start does it: the container's attributed classes give the type info manager, which finds
    // each assembly's [ResourceTypeInfo] resources; Global.asax then sets ResourceTypeInfoManager.Instance.
    public class ResourceTypeInfoManagerTests
    {
        private class TestAssemblies : IPelvazoAssemblyProvider
        {
            public IEnumerable<Assembly> Assemblies =>
                new[] { typeof(Resource).Assembly, typeof(Pelvazo.Query.QueryParts.ExpressionTemplate).Assembly, typeof(Theme).Assembly, typeof(ResourceTypeInfoManagerTests).Assembly };
        }

        /// <summary>
        /// Each call builds a fresh container and overwrites the static Instance, so the last
        /// caller's manager is the one in effect. The assembly list is also registered as the
        /// IPelvazoAssemblyProvider, so the same four assemblies are there to be resolved from the
        /// container.
        /// </summary>
        internal static IResourceTypeInfoManager Install()
        {
            var assemblies = new TestAssemblies();
            var builder = new AutofacContainerBuilder();
            builder.RegisterInstance(assemblies).As<IPelvazoAssemblyProvider>();
            builder.RegisterAttributedClasses(new List<Assembly>(assemblies.Assemblies).ToArray());
            return ResourceTypeInfoManager.Instance = builder.Build().Resolve<IResourceTypeInfoManager>();
        }

        // A container that takes folders only (a plug-in's resource type, as the modeller's models are).
        [ResourceTypeInfo(typeof(ShelfTypeInfo))]
        public class Shelf : Resource { }

        /// <summary>
        /// A container type that accepts Folder children only, with schema version 1.0 as both
        /// current and minimum upgradable.
        /// </summary>
        public class ShelfTypeInfo : ResourceTypeInfo
        {
            public override bool IsContainer => true;
            public override IEnumerable<Type> AllowedChildrenTypes => new[] { typeof(Folder) };
            public override Version CurrentSchemaVersion => new Version(1, 0);
            public override Version MinimumUpgradableSchemaVersion => new Version(1, 0);
            public override string LocalizedName => "Shelf";
        }

        [Fact]
        public void A_new_resource_takes_its_schema_version_from_its_registered_type_info()
        {
            var types = Install();

            // A new Theme gets its SchemaVersion from the registered ThemeTypeInfo, so Install
            // must have run first.
            Assert.Equal("7.0", new Theme().Properties.SchemaVersion);
            Assert.IsType<ThemeTypeInfo>(types.GetTypeInfo("Theme"));
            // An unknown type name gives a NullResourceTypeInfo object rather than null.
            Assert.IsType<NullResourceTypeInfo>(types.GetTypeInfo("NoSuchResource"));
        }

        [Fact]
        public void Nesting_needs_both_types_consent_and_descendants_may_go_through_containers()
        {
            var types = Install();

            Assert.True(types.CanBeChildOf(new Theme(), new Folder()));
            Assert.False(types.CanBeChildOf(new Folder(), new Theme()));
            // A Theme cannot sit directly in a Shelf, which allows folders only. It can still be a
            // descendant of a Shelf through a Folder, since a Theme fits in a Folder and a Folder
            // fits in a Shelf. No path leads the other way.
            Assert.False(types.CanBeChildOf(new Theme(), new Shelf()));
            Assert.True(types.CanBeDescendantOf("Theme", "Shelf"));
            Assert.False(types.CanBeDescendantOf("Shelf", "Theme"));
        }
    }
}
