/*
 * Binds a generic Analysis Services cube server to one Azure server's stored state, passing the
 * state's connection info into each inner call so callers need not supply it. Connection tests run
 * through the inner server. RefreshConnectionStatus writes the result and a settings summary back
 * into the shared state, and IsConnectionStatusFresh compares that saved summary with one taken
 * from the current settings. Storage engine and parallelism are fixed values rather than read from
 * the state.
 */
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.AnalyticEngine.AnalysisServices.Validation;
using ObmeDor.Core;
using ObmeDor.Core.Actions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.CubeClient;
using ObmeDor.Ssas.Common;

namespace ObmeDor.UI.ModelServers;

public class ConfiguredAzureAnalysisServicesCubeServer
    : IConfiguredAzureAnalysisServicesCubeServer
{
    private readonly IAnalysisServicesCubeServer _inner;
    private readonly IAzureAnalysisServicesCubeServerState _cubeServerState;

    public ConfiguredAzureAnalysisServicesCubeServer(IAnalysisServicesCubeServer inner,
        IAzureAnalysisServicesCubeServerState cubeServerState)
    {
        _inner = inner;
        _cubeServerState = cubeServerState;
    }

    public void RefreshConnectionStatus()
    {
        // The test runs before the summary is captured, so the stored summary describes the
        // settings that produced the stored result.
        LastKnownConnectionStatus = TestCubeConnection();
        LastCubeTestConnectionSettingSummary = SummarizeCubeTestConnectionSetting;
    }

    public bool IsPowerBIServer => ConnectionInfo.Server.ToLower().StartsWith("powerbi");

    private AnalysisServicesServerConnectionInfoSettingSummary SummarizeCubeTestConnectionSetting
        => ConnectionInfo.SummarizeSettings();

    /// <summary>
    /// The Azure summary varies only with server, user name and password, because its login type
    /// and current-user flag are constants. Changing timeout, catalog or the Entra ID fields
    /// therefore keeps the status fresh, while changing the password makes it stale.
    /// </summary>
    public bool IsConnectionStatusFresh =>
        SummaryComparer.SummariesEqual(LastCubeTestConnectionSettingSummary, SummarizeCubeTestConnectionSetting);

    public IModelNameCheckerFactory NameCheckerFactory => _inner.NameCheckerFactory;
    public ICubeCommandExecutor CreateCubeCommandExecutor(IReadOnlyDatabaseOwner databaseOwner)
        => _inner.CreateCubeCommandExecutor(ConnectionInfo, StorageEngine, databaseOwner);

    public ICubeVersionProvider CreateCubeVersionProvider(IReadOnlyDatabaseOwner databaseOwner)
        => _inner.CreateCubeVersionProvider(databaseOwner, ConnectionInfo);

    public OAuthTokenId GetOAuthTokenId() => _inner.GetOAuthTokenId(ConnectionInfo);

    public string GetDatasetId(string model) => _inner.GetDatasetId(ConnectionInfo, model);

    public string GetWorkspaceName() => _inner.GetWorkspaceName(ConnectionInfo);

    /// <summary>
    /// RuleSet, Capabilities and CubeIdentifiersSanitizer each build a new object on every read.
    /// </summary>
    public IPluginRuleSet RuleSet => new AnalysisServicesRuleSet(ConnectionInfo);

    public ICubeCapabilities Capabilities => new AnalysisServicesCubeCapabilities(
        new AnalysisServicesEnterpriseServerEditionJudge(), this.ConnectionInfo);

    public ICubeIdentifiersGenerator CubeIdentifiersSanitizer => new CubeIdentifiersGenerator(
        new EmptyNameChecker());

    public StorageEngine StorageEngine => StorageEngine.Tabular;
    public int MaxParallel => 0;
    public ActionResult TestCubeConnection() => _inner.TestCubeConnection(ConnectionInfo);

    public ActionResult? LastKnownConnectionStatus
    {
        get => _cubeServerState.LastKnownConnectionStatus;
        set => _cubeServerState.LastKnownConnectionStatus = value;
    }

    public AzureAnalysisServicesServerConnectionInfo ConnectionInfo => _cubeServerState.ConnectionInfo;

    public AnalysisServicesServerConnectionInfoSettingSummary? LastCubeTestConnectionSettingSummary
    {
        get => _cubeServerState.LastCubeTestConnectionSettingSummary;
        set => _cubeServerState.LastCubeTestConnectionSettingSummary = value;
    }
}
