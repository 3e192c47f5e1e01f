/*
 * Extension methods that dispatch on the runtime kind of a cube server state, a closed four-way
 * choice: Analysis Services, provisioned Analysis Services, Azure Analysis Services, or no cube
 * server. Match returns a value from the delegate that fits, and Switch runs an action for it.
 * Both test the cases in the same order and throw ArgumentOutOfRangeException for any other
 * implementation, null included, because null matches none of the type patterns.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.ModelServers
{
    public static class CubeServerStateExtensions
    {
        [Pure]
        public static T Match<T>(this ICubeServerState cubeServer,
            [InstantHandle] Func<IAnalysisServicesCubeServerState, T> analysisServices,
            [InstantHandle] Func<IProvisionedAnalysisServicesCubeServerState, T> provisionedAnalysisServices,
            [InstantHandle] Func<IAzureAnalysisServicesCubeServerState, T> azureAnalysisServices,
            [InstantHandle] Func<INullCubeServerState, T> noCubeServer)
        {
            switch (cubeServer)
            {
                // Cases are tried from top to bottom, so an object that implements several of
                // these interfaces goes to the first one it matches. For example, an object that
                // is both an Analysis Services and an Azure Analysis Services state calls only
                // analysisServices.
                case IAnalysisServicesCubeServerState analysisServicesServerState:
                    return analysisServices(analysisServicesServerState);
                case IProvisionedAnalysisServicesCubeServerState provisionedAnalysisServicesServerState:
                    return provisionedAnalysisServices(provisionedAnalysisServicesServerState);
                case IAzureAnalysisServicesCubeServerState azureAnalysisServicesServerState:
                    return azureAnalysisServices(azureAnalysisServicesServerState);
                case INullCubeServerState noCubeServerState:
                    return noCubeServer(noCubeServerState);
                default:
                    // A new ICubeServerState implementation without a case here compiles, but
                    // every call on it throws at run time.
                    throw new ArgumentOutOfRangeException(nameof(cubeServer));
            }
        }

        /// <summary>
        /// Does the same dispatch as Match but for side effects. Keep the case order of the two
        /// methods the same so both send a given object to the same delegate.
        /// </summary>
        public static void Switch(this ICubeServerState cubeServer,
            [InstantHandle] Action<IAnalysisServicesCubeServerState> analysisServices,
            [InstantHandle] Action<IProvisionedAnalysisServicesCubeServerState> provisionedAnalysisServices,
            [InstantHandle] Action<IAzureAnalysisServicesCubeServerState> azureAnalysisServices,
            [InstantHandle] Action<INullCubeServerState> noCubeServer)
        {
            switch (cubeServer)
            {
                case IAnalysisServicesCubeServerState analysisServicesServerState:
                    analysisServices(analysisServicesServerState);
                    break;
                case IProvisionedAnalysisServicesCubeServerState provisionedAnalysisServicesServerState:
                    provisionedAnalysisServices(provisionedAnalysisServicesServerState);
                    break;
                case IAzureAnalysisServicesCubeServerState azureAnalysisServicesServerState:
                    azureAnalysisServices(azureAnalysisServicesServerState);
                    break;
                case INullCubeServerState noCubeServerState:
                    noCubeServer(noCubeServerState);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(cubeServer));
            }
        }
    }
}
