/*
 * Builds a DimensionTreePresenter for one cube connection, wiring per-connection node and children
 * factories around shared perspective providers and the node locator. Create resolves the
 * connection first and returns null when there is none or it cannot be queried, so callers must
 * check the result. A data manager is created on each call. Unless the server connection shows
 * hidden objects, it is wrapped so hidden objects are removed before children are built.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Presentation.CubeConfiguration;
using GarmeFen.Resources.Olap.Connection.Adomd;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query.Connections;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Models.DimensionTree
{
    [InstancePerDependency]
    public class DimensionTreePresenterFactory
    {
        /// <summary>
        /// Invoked once per Create with the resolved connection, so each presenter's node factory
        /// is bound to that connection.
        /// </summary>
        private readonly Func<ICubeConnectionInfo, DimensionTreeNodeFactory> createNodeFactory;
        private readonly TreeViewChildLimit treeViewChildLimit;
        private readonly ICubeConfigurationPerspectivesProvider configurationPerspectivesProvider;
        private readonly ICubeModulePerspectivesProvider modulePerspectiveProvider;
        private readonly ICubeConnectionProvider cubeConnectionProvider;
        private readonly DimensionTreeNodeSpecifierFactory dimensionTreeNodeSpecifierFactory;
        private readonly IDimensionTreeNodeLocator treeNodeLocator;

        public DimensionTreePresenterFactory(
            Func<ICubeConnectionInfo, DimensionTreeNodeFactory> createNodeFactory,
            TreeViewChildLimit treeViewChildLimit,
            ICubeConfigurationPerspectivesProvider configurationPerspectivesProvider,
            ICubeModulePerspectivesProvider modulePerspectiveProvider,
            ICubeConnectionProvider cubeConnectionProvider,
            DimensionTreeNodeSpecifierFactory dimensionTreeNodeSpecifierFactory,
            IDimensionTreeNodeLocator treeNodeLocator)
        {
            this.createNodeFactory = createNodeFactory;
            this.treeViewChildLimit = treeViewChildLimit;
            this.configurationPerspectivesProvider = configurationPerspectivesProvider;
            this.modulePerspectiveProvider = modulePerspectiveProvider;
            this.cubeConnectionProvider = cubeConnectionProvider;
            this.dimensionTreeNodeSpecifierFactory = dimensionTreeNodeSpecifierFactory;
            this.treeNodeLocator = treeNodeLocator;
        }

        public DimensionTreePresenter Create(DimensionTreeConnectionInfo connectionInfo)
        {
            var connection = cubeConnectionProvider.Connection(connectionInfo);
            // Null signals that no tree can be built. Nothing below runs, so no node factory or
            // data manager is created for an unusable connection.
            if (connection == null || !connection.CanQuery())
            {
                return null;
            }
            // The same node factory instance is passed to both the children factory and the
            // presenter.
            var nodeFactory = createNodeFactory(connection);
            var dataManager = new PelvazoResourcesDimensionTreeDataManager(connection);
            // The cast to the interface lets the conditional choose between the raw manager and
            // the wrapper that filters hidden objects. When ShowHiddenObjects is true, the raw
            // manager is passed.
            var childrenFactory = new DimensionTreeChildrenFactory(
                dimensionTreeNodeSpecifierFactory,
                nodeFactory,
                treeViewChildLimit,
                connection.ServerConnectionInfo.ShowHiddenObjects
                    ? (IPelvazoResourcesDimensionTreeDataManager)dataManager
                    : new HiddenObjectsRemovedPelvazoResourcesDimensionTreeDataManager(dataManager));
            return new DimensionTreePresenter(
                childrenFactory,
                nodeFactory,
                configurationPerspectivesProvider,
                modulePerspectiveProvider,
                treeNodeLocator,
                connection);
        }
    }
}
