using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Models.DimensionTree
{
    /// <summary>
    /// Turns the connection summary the client sends back into a cube connection. A tree opened
    /// from a view state (the modeller's role screen) takes the matching connection of that view
    /// state; otherwise the connection is built from the data source, database and cube id, as the
    /// Web Forms connection popup does.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(ICubeConnectionProvider) })]
    public class CubeConnectionProvider : ICubeConnectionProvider
    {
        private readonly IViewStateRepository viewStateRepository;
        private readonly IAllAnalysisServicesConnectionProvider connectionProvider;
        private readonly ICubeConnectionInfoFactory connectionFactory;

        public CubeConnectionProvider(IViewStateRepository viewStateRepository,
            IAllAnalysisServicesConnectionProvider connectionProvider, ICubeConnectionInfoFactory connectionFactory)
        {
            this.viewStateRepository = viewStateRepository;
            this.connectionProvider = connectionProvider;
            this.connectionFactory = connectionFactory;
        }

        public ICubeConnectionInfo Connection(DimensionTreeConnectionInfo connectionInfo)
        {
            if (connectionInfo == null) return null;

            if (!string.IsNullOrEmpty(connectionInfo.ContextViewStateKey)
                && viewStateRepository.Load(connectionInfo.ContextViewStateKey) is IHasConnectionsViewState viewState)
            {
                var connection = viewState.Connections.FirstOrDefault(connectionInfo.Matches);
                if (connection != null) return connection;
            }

            // An unknown data source gives no connection.
            var serverConnection = connectionProvider.GetServerConnectionInfo(connectionInfo.DataSourceId);
            if (ServerConnectionInfo.IsNull(serverConnection)) return null;

            return connectionFactory.CreateCubeConnectionInfo(serverConnection, connectionInfo.DatabaseName, connectionInfo.CubeId);
        }
    }
}
