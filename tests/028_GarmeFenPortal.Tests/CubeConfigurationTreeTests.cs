/*
 * Builds the portal's attributed registrations together with AnalysisServicesModule, resolves
 * ICubeStructureProvider, and swaps the cube definition factory for one that returns a
 * one-dimension cube. The test then calls GetRootCubeItem once and GetChildren once on the root's
 * node id. It checks the flat list of nodes, the parent links between them, their Populated flags,
 * and that levels are never read.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Modules;
using GarmeFen.Presentation.CubeConfiguration;
using Moq;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Reflection.Assemblies;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class CubeConfigurationTreeTests
    {
        // The cube configuration page asks the cube structure provider AnalysisServicesModule registers for the cube
        // node, then once for its children: the whole tree of objects a perspective names comes back flat, each item
        // with its parent; a hierarchy lists its named sets, not its levels.
        [Fact]
        public void CubeStructureComesBackInOneFetchDownToTheNamedSets()
        {
            // A user hierarchy with empty display-folder paths, so no folder node comes between it
            // and its dimension in the expected list.
            var hierarchy = Mock.Of<IPelvazoHierarchy>(h => h.UniqueName == "[Product].[Categories]" && h.Caption == "Categories"
                && h.HierarchyOrigin == PelvazoHierarchyOrigin.UserHierarchy && h.DisplayFolder == "" && h.DisplayFolderPath == "");
            var namedSet = Mock.Of<IPelvazoNamedSet>(s => s.UniqueName == "[Top Categories]" && s.Caption == "Top Categories"
                && s.ObjectSource == ObjectSource.AnalysisServices && s.DisplayFolderPath == "");
            var cube = new Mock<ICubeDefinition>();
            cube.Setup(c => c.Name).Returns("Sales");
            cube.Setup(c => c.Dimensions).Returns(new[] { Mock.Of<IPelvazoDimension>(d => d.UniqueName == "[Product]" && d.Name == "Product") });
            // With no measure-group relationships, the expected list holds no measure nodes, only
            // the dimension branch.
            cube.Setup(c => c.GetMeasureGroupRelationships()).Returns(new Dictionary<string, IReadOnlyList<string>>());
            cube.Setup(c => c.GetHierarchies("[Product]")).Returns(new[] { hierarchy.UniqueName });
            cube.Setup(c => c.GetHierarchy(hierarchy.UniqueName)).Returns(hierarchy);
            cube.Setup(c => c.GetNamedSets(hierarchy.UniqueName)).Returns(new[] { namedSet });
            // The factory below answers GetCubeDef only for this connection object; any other
            // connection would get null.
            var connection = Mock.Of<ICubeConnectionInfo>(c => c.ViewComparisonString == "localhost|Adventure Works|Sales");

            var builder = new AutofacContainerBuilder();
            var assemblies = StartTests.PortalAssemblies();
            builder.RegisterAttributedClasses(assemblies.Assemblies.ToArray());
            builder.DefaultRegistrations(assemblies);
            builder.RegisterModule<AnalysisServicesModule>();
            builder.RegisterInstance(Mock.Of<ISystemSettingsStore>()).As<ISystemSettingsStore>();
            // The container is resolved once for the provider and is not disposed.
            var provider = builder.Build().Resolve<ICubeStructureProvider>();

            // The factory override lasts for the using block and is disposed when the block exits.
            using (CubeDefinitionFactory.Override(Mock.Of<ICubeDefinitionFactory>(f => f.GetCubeDef(connection) == cube.Object)))
            {
                var root = provider.GetRootCubeItem(connection);
                // A single GetChildren call on the root must return the whole tree, not just the
                // first level.
                var items = provider.GetChildren(root.NodeId).ToList();

                // Order is dimension, hierarchy, named set, each node written as
                // NodeType:UniqueName.
                Assert.Equal(new[] { "Dimension:[Product]", "DimensionHierarchy:[Product].[Categories]", "NamedSet:[Top Categories]" },
                             items.Select(i => i.NodeType + ":" + i.UniqueName));
                // Each item's parent is the one before it: the dimension hangs under the root, the
                // hierarchy under the dimension, and the named set under the hierarchy.
                Assert.Equal(new[] { root.NodeId, items[0].NodeId, items[1].NodeId }, items.Select(i => i.ParentNodeId));
                // The root comes back unpopulated while every child returned is already populated.
                Assert.False(root.Populated);
                Assert.All(items, i => Assert.True(i.Populated));
                // A hierarchy lists named sets instead of levels, so GetLevels must never be
                // called.
                cube.Verify(c => c.GetLevels(It.IsAny<string>()), Times.Never);
            }
        }
    }
}
