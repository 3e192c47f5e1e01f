/*
 * Extension methods that dispatch on the runtime type of a configured cube server, calling exactly
 * one of four supplied handlers. Match returns the handler's result and Switch runs an action
 * instead. Both test the same four cases in the same order, and anything that matches none of them
 * throws.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.ModelServers;

namespace ObmeDor.UI.ModelServers
{
    public static class ConfiguredCubeServerExtensions
    {
        [Pure]
        public static T Match<T>(
            this IConfiguredCubeServer cubeServer,
            [InstantHandle] Func<IConfiguredAnalysisServicesCubeServer, T> analysisServices,
            [InstantHandle] Func<IConfiguredProvisionedAnalysisServicesCubeServer, T> provisionedAnalysisServices,
            [InstantHandle] Func<IConfiguredAzureAnalysisServicesCubeServer, T> azureAnalysisServices,
            [InstantHandle] Func<NullCubeServer, T> noCubeServer)
        {
            // Cases are tested top to bottom, so an object that implements more than one of these
            // interfaces goes only to the first handler that matches. A null server matches no
            // type pattern and falls through to the default.
            switch (cubeServer)
            {
                case IConfiguredAnalysisServicesCubeServer analysisServicesCube:
                    return analysisServices(analysisServicesCube);

                case IConfiguredProvisionedAnalysisServicesCubeServer provisionedAnalysisServicesCube:
                    return provisionedAnalysisServices(provisionedAnalysisServicesCube);

                case IConfiguredAzureAnalysisServicesCubeServer azureAnalysisServicesCube:
                    return azureAnalysisServices(azureAnalysisServicesCube);

                case NullCubeServer noCube:
                    return noCubeServer(noCube);

                default:
                    // Reached for a null server or for any other implementation of
                    // IConfiguredCubeServer. Adding a new cube server type means adding a case
                    // here and in Switch.
                    throw new ArgumentOutOfRangeException(nameof(cubeServer));
            }
        }

        /// <summary>
        /// Has the same dispatch order and the same failure rule as Match, but the handlers return
        /// nothing.
        /// </summary>
        public static void Switch(
            this IConfiguredCubeServer cubeServer,
            [InstantHandle] Action<IConfiguredAnalysisServicesCubeServer> analysisServices,
            [InstantHandle] Action<IConfiguredProvisionedAnalysisServicesCubeServer> provisionedAnalysisServices,
            [InstantHandle] Action<IConfiguredAzureAnalysisServicesCubeServer> azureAnalysisServices,
            [InstantHandle] Action<NullCubeServer> noCubeServer)
        {
            switch (cubeServer)
            {
                case IConfiguredAnalysisServicesCubeServer analysisServicesCube:
                    analysisServices(analysisServicesCube);
                    break;

                case IConfiguredProvisionedAnalysisServicesCubeServer provisionedAnalysisServicesCube:
                    provisionedAnalysisServices(provisionedAnalysisServicesCube);
                    break;

                case IConfiguredAzureAnalysisServicesCubeServer azureAnalysisServicesCube:
                    azureAnalysisServices(azureAnalysisServicesCube);
                    break;

                case NullCubeServer noCube:
                    noCubeServer(noCube);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(cubeServer));
            }
        }
    }
}
