/*
 * Turns a stored cube server state into a configured server by matching on its four kinds:
 * user-configured, provisioned, Azure, and none. All configured variants share the one injected
 * Analysis Services server. The user-configured and provisioned ones also get the max-parallel
 * provider; the Azure one does not.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using ObmeDor.AnalyticEngine.AnalysisServices;

namespace ObmeDor.UI.ModelServers;

[SingleInstance(As = new[] { typeof(IConfiguredCubeServerFactory) })]
internal class ConfiguredCubeServerFactory : IConfiguredCubeServerFactory
{
    private readonly IAnalysisServicesCubeServer _analysisServicesCubeServer;
    private readonly IProvisionedAnalysisServicesConnectionInfoProvider _provisionedConnectionInfoProvider;
    private readonly AnalysisServicesMaxParallelProvider _analysisServicesMaxParallelProvider;

    public ConfiguredCubeServerFactory(IAnalysisServicesCubeServer analysisServicesCubeServer,
        IProvisionedAnalysisServicesConnectionInfoProvider provisionedConnectionInfoProvider, 
        AnalysisServicesMaxParallelProvider analysisServicesMaxParallelProvider)
    {
        _analysisServicesCubeServer = analysisServicesCubeServer;
        _provisionedConnectionInfoProvider = provisionedConnectionInfoProvider;
        _analysisServicesMaxParallelProvider = analysisServicesMaxParallelProvider;
    }

    // Only the provisioned case reads the organization's connection details, through the
    // provider's per-organization cache, and the organization id goes unused for the other kinds.
    // A state with no cube server yields a NullCubeServer rather than null.
    public IConfiguredCubeServer Create(ICubeServerState cubeServer, OrganizationId organizationId)
    {
        return cubeServer.Match<IConfiguredCubeServer>(
            analysisServices => new ConfiguredAnalysisServicesCubeServer(_analysisServicesCubeServer, analysisServices, _analysisServicesMaxParallelProvider), 
            provisionedAnalysisServices => new ConfiguredProvisionedAnalysisServicesCubeServer(_analysisServicesCubeServer, provisionedAnalysisServices, 
                _provisionedConnectionInfoProvider.GetConnectionInfo(organizationId), _analysisServicesMaxParallelProvider),
            azureAnalysisServices => new ConfiguredAzureAnalysisServicesCubeServer(_analysisServicesCubeServer, azureAnalysisServices),
            noCubeServer => new NullCubeServer());
    }
}
