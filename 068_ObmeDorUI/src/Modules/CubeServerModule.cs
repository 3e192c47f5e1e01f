/*
 * Registers three services for each supported cube server type: a republishing judge, an
 * expression deployer and a processor factory. Each registration is keyed by the server's Type, so
 * the set for a given server is found by that type. The three analysis services server types share
 * one generic proxy module, parameterised by server type and connection info type. The null server
 * gets do-nothing versions of all three instead.
 */
using DependencyInjection = Pelvazo.DependencyInjection;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Cube;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.ModelServers.DeployToCube;
using ObmeDor.UI.ModelServers.Processing;

namespace ObmeDor.UI.Modules
{
    public class CubeServerModule : DependencyInjection.Module
    {
        protected override void Load(DependencyInjection.ContainerBuilder builder)
        {
            builder.RegisterModule<AnalysisServicesCubeServerModule>();
            builder.RegisterModule<AzureAnalysisServicesCubeServerModule>();
            builder.RegisterModule<ProvisionedAnalysisServicesCubeServerModule>();
            builder.RegisterModule<NullCubeServerModule>();
        }

        private class AnalysisServicesCubeServerModule : DependencyInjection.Module
        {
            protected override void Load(DependencyInjection.ContainerBuilder builder)
            {
                // The plain and provisioned servers use the same connection info interface. Both
                // keys therefore resolve the same closed generic adapter types, but as separate
                // registrations.
                builder.RegisterModule<CubeServerProxyModule<ConfiguredAnalysisServicesCubeServer, Ssas.Common.IAnalysisServicesServerConnectionInfo>>();
            }
        }

        private class AzureAnalysisServicesCubeServerModule : DependencyInjection.Module
        {
            protected override void Load(DependencyInjection.ContainerBuilder builder)
            {
                // Under this key, the republishing judge still returns false whenever the
                // provider's current cube implements IConfiguredAzureAnalysisServicesCubeServer.
                // In that case its inner judge is never consulted.
                builder.RegisterModule<CubeServerProxyModule<ConfiguredAzureAnalysisServicesCubeServer, Ssas.Common.IAzureAnalysisServicesServerConnectionInfo>>();
            }
        }

        private class ProvisionedAnalysisServicesCubeServerModule : DependencyInjection.Module
        {
            protected override void Load(DependencyInjection.ContainerBuilder builder)
            {
                builder.RegisterModule<CubeServerProxyModule<ConfiguredProvisionedAnalysisServicesCubeServer, Ssas.Common.IAnalysisServicesServerConnectionInfo>>();
            }
        }

        private class NullCubeServerModule : DependencyInjection.Module
        {
            protected override void Load(DependencyInjection.ContainerBuilder builder)
            {
                // The null server's three services ignore their inputs. The judge always returns
                // false, deployment does nothing, and processing is a no-op that reports SSAS.
                builder.RegisterType<CubeDoesNotNeedRepublishingJudge>()
                    .Keyed<ICubeNeedsRepublishingJudge>(typeof(NullCubeServer));
                builder.RegisterType<CannotDeployExpressions>()
                    .Keyed<ICanDeployExpressions>(typeof(NullCubeServer));
                builder.RegisterType<NullCubeProcessorFactory>()
                    .Keyed<ICubeProcessorFactory>(typeof(NullCubeServer));
            }

            /// <summary>
            /// Never asks for republishing, whatever owner, retry flag or token it is given.
            /// </summary>
            private class CubeDoesNotNeedRepublishingJudge : ICubeNeedsRepublishingJudge
            {
                public bool NeedsRepublishing(ObmeDor.Core.DomainModel.IReadOnlyDatabaseOwner databaseOwner, bool retryOnTransientFailure, global::Serilog.ILogger logger, System.Threading.CancellationToken cancellationToken)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The constraint makes sure each key is a server type that exposes TConnectionInfo, which
        /// matches the casts the generic adapters make. Those adapters still cast the runtime cube
        /// or server they are handed, and the constraint does not check that.
        /// </summary>
        private class CubeServerProxyModule<TCubeServer, TConnectionInfo> : DependencyInjection.Module
            where TCubeServer : IConfiguredCubeServer, IHasCubeServerConnectionInfo<TConnectionInfo>
        {
            protected override void Load(DependencyInjection.ContainerBuilder builder)
            {
                // Resolving these needs ICubeServerProvider and the typed judge, deployer and
                // factory for TConnectionInfo to be registered in the container. Without them,
                // resolving by this key fails.
                builder.RegisterType<GenericCubeNeedsRepublishingJudge<TConnectionInfo>>()
                    .Keyed<ICubeNeedsRepublishingJudge>(typeof(TCubeServer));
                builder.RegisterType<GenericCanDeployExpressions<TConnectionInfo>>()
                    .Keyed<ICanDeployExpressions>(typeof(TCubeServer));
                builder.RegisterType<GenericCubeProcessorFactory<TConnectionInfo>>()
                    .Keyed<ICubeProcessorFactory>(typeof(TCubeServer));
            }
        }
    }
}
