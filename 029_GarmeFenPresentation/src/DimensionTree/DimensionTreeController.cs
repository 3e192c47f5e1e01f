/*
 * Resolves the perspectives for a cube connection id. It looks the connection up through the
 * connection manager, then asks the configuration-based provider first and the module-based
 * provider as a fallback. An optional refresh reloads cube configuration before the lookup, but
 * only for connections that carry configuration.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Presentation.CubeConfiguration;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;
using GarmeFen.Resources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Collections;

namespace GarmeFen.Presentation.DimensionTree
{
    public class DimensionTreeController
    {
        private IDimensionTreeConnectionManager _connectionManager;
        private ICubeConfigurationPerspectivesProvider _configurationPerspectivesProvider;
        private ICubeModulePerspectivesProvider _modulePerspectiveProvider;

        public DimensionTreeController( 
            IDimensionTreeConnectionManager connectionManager,
            ICubeConfigurationPerspectivesProvider configurationPerspectivesProvider, 
            ICubeModulePerspectivesProvider modulePerspectiveProvider )
        {
            _connectionManager = connectionManager;
            _configurationPerspectivesProvider = configurationPerspectivesProvider;
            _modulePerspectiveProvider = modulePerspectiveProvider;
        }

        public IEnumerable<ClientPerspective> GetPerspectivesForConnection( int connectionId, bool refresh)
        {
            // When the manager returns no connection, an empty sequence is returned instead of
            // null, so callers can enumerate the result without checking.
            var connection = _connectionManager.CubeConnection( connectionId );
            if ( connection == null )
                return System.Array.Empty<ClientPerspective>();

            // Connections that don't implement ICubeConnectionInfoWithConfiguration skip the
            // refresh without error; the refresh runs before the provider call so the providers
            // read the reloaded configuration.
            if ( refresh && connection is ICubeConnectionInfoWithConfiguration connectionWithConfiguration )
                connectionWithConfiguration.RefreshCubeConfiguration();

            // The module provider is asked only when NullIfEmpty turns the configuration
            // provider's result into null.
            return _configurationPerspectivesProvider.Get( connection ).NullIfEmpty() ?? _modulePerspectiveProvider.Get( connection );
        }
    }
}
