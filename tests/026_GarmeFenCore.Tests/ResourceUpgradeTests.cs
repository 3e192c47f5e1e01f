/*
 * Checks two parts of resource schema upgrades using mocked type information.
 * ResourceUpgradeOrderGenerator turns each type's upgrades and their prerequisites into an ordered
 * list of ResourceVersionAction steps. That list must interleave types when one upgrade needs
 * another type at an intermediate version. ResourceUpgrader must refuse a resource below its
 * type's minimum upgradable version without changing the given XML. The TypeInfo and Upgrade
 * helpers build the mocks both tests use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Moq;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class ResourceUpgradeTests
    {
        /// <summary>
        /// The Properties elements are created in this namespace, while Resource and Child stay
        /// unqualified.
        /// </summary>
        private static readonly XNamespace Ns = ResourceXml.ResourceNamespace;

        /// <summary>
        /// Alpha's 1 to 2 upgrade needs Beta at 3, and Beta reaches 3 through its own upgrade that needs Gamma at 5:
        /// Alpha goes to 2 after Beta reaches 3 and before Beta moves on to its current version 4.
        /// </summary>
        [Fact]
        public void AnUpgradeNeedingATypeAtAVersionReachedByThatTypesDependentUpgradeRunsBetweenThem()
        {
            // Alpha's 1.0 to 2.0 step needs Beta at 3.0. Beta's 2.0 to 3.0 step needs Gamma at
            // 5.0, which is already Gamma's current version. Beta's current version is 4.0.
            var types = new Dictionary<Type, ResourceTypeInfo>
            {
                [typeof(Beta)] = TypeInfo("4.0", Upgrade("2.0", "3.0", new VersionSpecificResource(nameof(Gamma), new Version("5.0")))),
                [typeof(Alpha)] = TypeInfo("2.0", Upgrade("1.0", "2.0", new VersionSpecificResource(nameof(Beta), new Version("3.0")))),
                [typeof(Gamma)] = TypeInfo("5.0"),
            };
            var manager = new Mock<IResourceTypeInfoManager>();
            manager.SetupGet(m => m.ResourceTypes).Returns(types.Keys.ToList());
            // Only the type list and GetTypeInfo(Type) are set up; a type outside the dictionary
            // throws KeyNotFoundException from the lookup.
            manager.Setup(m => m.GetTypeInfo(It.IsAny<Type>())).Returns((Type t) => types[t]);

            var actions = new ResourceUpgradeOrderGenerator(manager.Object).Generate().ToList();

            // Relies on ResourceVersionAction comparing by type name and version, since newly
            // built instances are searched for.
            int IndexOf(string type, string to) => actions.IndexOf(new ResourceVersionAction(type, new Version(to)));
            Assert.True(IndexOf(nameof(Beta), "3.0") < IndexOf(nameof(Alpha), "2.0"));
            // Expected order: Beta to 3.0, then Alpha to 2.0, then Beta to 4.0.
            Assert.True(IndexOf(nameof(Alpha), "2.0") < IndexOf(nameof(Beta), "4.0"));
        }

        /// <summary>
        /// An Outer resource at 1.0, below its type's minimum of 2.0, holding an Inner resource at 1.0: the upgrade
        /// refuses it and leaves the given XML as it was, nested resource included.
        /// </summary>
        [Fact]
        public void AResourceBelowItsMinimumVersionIsRefusedWithItsNestedResourcesUntouched()
        {
            // Outer is current at 3.0 but upgradable only from 2.0, so its stored 1.0 is too old,
            // while Inner at 1.0 is within its own range.
            var outerInfo = TypeInfo("3.0", minimum: "2.0");
            var innerInfo = TypeInfo("2.0");
            var manager = new Mock<IResourceTypeInfoManager>();
            manager.Setup(m => m.GetTypeInfo("Outer")).Returns(outerInfo);
            manager.Setup(m => m.GetTypeInfo("Inner")).Returns(innerInfo);
            var xml = new XElement("Resource",
                new XElement(Ns + "Properties", new XAttribute("Id", Guid.NewGuid()), new XAttribute("ResourceType", "Outer"), new XAttribute("SchemaVersion", "1.0")),
                new XElement("Child",
                    new XElement(Ns + "Properties", new XAttribute("Id", Guid.NewGuid()), new XAttribute("ResourceType", "Inner"), new XAttribute("SchemaVersion", "1.0"))));
            // Snapshot that shows the refused upgrade left no partial change, including in the
            // nested Inner properties.
            var before = xml.ToString();

            Assert.Throws<ResourceVersionMismatchException>(() =>
                new ResourceUpgrader(manager.Object).UpgradeResource(xml, new Version("3.0"), Mock.Of<IResourceXmlProvider>(), new ResourceUpgradeStrategy()));

            Assert.Equal(before, xml.ToString());
        }

        /// <summary>
        /// Defaults the minimum upgradable version to 1.0.
        /// </summary>
        private static ResourceTypeInfo TypeInfo(string current, params IResourceUpgrade[] upgrades) => TypeInfo(current, "1.0", upgrades);

        private static ResourceTypeInfo TypeInfo(string current, string minimum, params IResourceUpgrade[] upgrades)
        {
            // Moq can stub these getters only because they are overridable members of
            // ResourceTypeInfo.
            var info = new Mock<ResourceTypeInfo>();
            info.SetupGet(i => i.CurrentSchemaVersion).Returns(new Version(current));
            info.SetupGet(i => i.MinimumUpgradableSchemaVersion).Returns(new Version(minimum));
            info.SetupGet(i => i.Upgrades).Returns(upgrades);
            return info.Object;
        }

        private static IResourceUpgrade Upgrade(string from, string to, params VersionSpecificResource[] prerequisites)
        {
            var upgrade = new Mock<IResourceUpgrade>();
            upgrade.SetupGet(u => u.FromVersion).Returns(new Version(from));
            upgrade.SetupGet(u => u.ToVersion).Returns(new Version(to));
            upgrade.SetupGet(u => u.Prerequisites).Returns(prerequisites);
            upgrade.SetupGet(u => u.NewResources).Returns(Enumerable.Empty<VersionSpecificResource>());
            return upgrade.Object;
        }

        /// <summary>
        /// Empty classes serve only as dictionary keys, with nameof giving the type names that the
        /// actions use.
        /// </summary>
        private class Alpha { }

        private class Beta { }

        private class Gamma { }
    }
}
