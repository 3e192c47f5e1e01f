/*
 * Adapts a republishing judge that needs typed connection info to the plain
 * ICubeNeedsRepublishingJudge interface. It reads the provider's current cube on every call. When
 * that cube implements IConfiguredAzureAnalysisServicesCubeServer, the answer is false and the
 * inner judge is skipped. Otherwise the cube's connection info is passed to the inner judge, along
 * with the caller's owner, retry flag, logger and token.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.ModelServers;
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.UI.Helper
{
    public class GenericCubeNeedsRepublishingJudge<TConnectionInfo> : ICubeNeedsRepublishingJudge
    {
        private readonly ICubeServerProvider _cubeServerProvider;
        private readonly ICubeNeedsRepublishingJudge<TConnectionInfo> _needsRepublishingJudge;

        public GenericCubeNeedsRepublishingJudge(ICubeServerProvider cubeServerProvider, ICubeNeedsRepublishingJudge<TConnectionInfo> needsRepublishingJudge)
        {
            _cubeServerProvider = cubeServerProvider;
            _needsRepublishingJudge = needsRepublishingJudge;
        }

        public bool NeedsRepublishing(IReadOnlyDatabaseOwner databaseOwner, bool retryOnTransientFailure, global::Serilog.ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            if (_cubeServerProvider.Cube is IConfiguredAzureAnalysisServicesCubeServer)
            {
                return false;
            }

            return _needsRepublishingJudge.NeedsRepublishing(ConnectionInfo, databaseOwner, retryOnTransientFailure, logger, cancellationToken);
        }

        /// <summary>
        /// If the current cube lacks connection info of this type, the cast throws
        /// InvalidCastException. If Cube is null, reading ConnectionInfo throws
        /// NullReferenceException.
        /// </summary>
        private TConnectionInfo ConnectionInfo => ((IHasCubeServerConnectionInfo<TConnectionInfo>)_cubeServerProvider.Cube).ConnectionInfo;
    }
}
