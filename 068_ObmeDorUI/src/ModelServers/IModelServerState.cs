using Pelvazo.Collections;
using ObmeDor.Tableau.Server;

namespace ObmeDor.UI.ModelServers
{
    public interface IModelServerState
    {
        void CleanSensitiveInfo();
        /// <summary>
        /// Cube server side of the model's server settings.
        /// </summary>
        ICubeServerState Cube { get; }
        IWarehouseServerState Warehouse { get; }
        /// <summary>
        /// The Tableau server the model publishes to, if one is configured.
        /// </summary>
        Maybe<TableauServerConnection> Tableau { get; }
    }
}
