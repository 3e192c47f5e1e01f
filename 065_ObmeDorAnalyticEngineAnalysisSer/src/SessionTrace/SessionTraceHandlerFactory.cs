/*
 * Creates session trace handlers that share one server connection info and connection factory.
 * Create uses the null name provider, so messages are untagged. CreateForCubeProcess first builds
 * a friendly-name provider from the warehouse connection and cube configuration, so messages carry
 * dimension or measure group captions.
 */
using Serilog;
using ObmeDor.Ssas.Common;
using ObmeDor.Core.Analytics;

namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    public class SessionTraceHandlerFactory : ISessionTraceHandlerFactory
    {
        private readonly IAnalysisServicesServerConnectionInfo serverConnection;
        private readonly IWarehouseConnectionInfo warehouseConnectionInfo;
        private readonly ICubeConfiguration cubeConfiguration;
        private readonly CubeObjectFriendlyNameProviderFactory cubeObjectFriendlyNameProviderFactory;
        private readonly IAmoServerConnectionFactory connectionFactory;

        public SessionTraceHandlerFactory(IAnalysisServicesServerConnectionInfo serverConnection, IWarehouseConnectionInfo warehouseConnectionInfo, ICubeConfiguration cubeConfiguration,
            CubeObjectFriendlyNameProviderFactory cubeObjectFriendlyNameProviderFactory, IAmoServerConnectionFactory connectionFactory)
        {
            this.serverConnection = serverConnection;
            this.warehouseConnectionInfo = warehouseConnectionInfo;
            this.cubeConfiguration = cubeConfiguration;
            this.cubeObjectFriendlyNameProviderFactory = cubeObjectFriendlyNameProviderFactory;
            this.connectionFactory = connectionFactory;
        }

        public ISessionTraceHandler Create(AnalysisServicesSessionInfo sessionInfo, ILogger logger, Core.DomainModel.Processing.Jobs.ICubeMessageLogger cubeLogger)
        {
            return new SessionTraceHandler(serverConnection, sessionInfo, new NullCubeObjectFriendlyNameProvider(), logger, cubeLogger, connectionFactory);
        }

        public ISessionTraceHandler CreateForCubeProcess(AnalysisServicesSessionInfo sessionInfo, ILogger logger, Core.DomainModel.Processing.Jobs.ICubeMessageLogger cubeLogger)
        {
            // Each call generates a fresh provider, and so runs alter generation again.
            // Non-AlwaysThrow failures leave it with an empty lookup instead of throwing.
            var friendlyNameProvider = cubeObjectFriendlyNameProviderFactory.Create(warehouseConnectionInfo, cubeConfiguration);
            return new SessionTraceHandler(serverConnection, sessionInfo, friendlyNameProvider, logger, cubeLogger, connectionFactory);

        }
    }
}
