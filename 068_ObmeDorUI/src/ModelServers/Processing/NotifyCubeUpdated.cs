/*
 * Broadcasts a cube-updated event on the service bus, naming the server and database of the
 * injected model resource's cube connection.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Cube;
using ObmeDor.UI.Helper;
using Pelvazo.ServiceBus.Api;

namespace ObmeDor.UI.ModelServers.Processing
{
    [InstancePerDependency]
    public class NotifyCubeUpdated : INotifyCubeUpdated
    {
        private readonly IModelCubeConnectionInfoProvider _cubeServerConnectionInfoProvider;
        private readonly IServiceBus _serviceBus;
        private readonly ObmeDor.UI.Resources.IModelResource _modelResource;

        public NotifyCubeUpdated( IModelCubeConnectionInfoProvider cubeServerConnectionInfoProvider,
            IServiceBus serviceBus, ObmeDor.UI.Resources.IModelResource modelResource )
        {
            _cubeServerConnectionInfoProvider = cubeServerConnectionInfoProvider;
            _serviceBus = serviceBus;
            _modelResource = modelResource;
        }

        public void Notify()
        {
            // When the provider returns no connection, Notify returns without broadcasting or
            // logging anything.
            ICubeConnectionInfo connectionInfo = _cubeServerConnectionInfoProvider.GetCubeConnection( _modelResource );
            if( connectionInfo != null )
            {
                // Each call that finds a connection sends a new event, so repeated calls send
                // repeated events.
                _serviceBus.Broadcast( new CubeUpdatedEvent( connectionInfo.Server, connectionInfo.DatabaseName ) );
            }
        }
    }
}
