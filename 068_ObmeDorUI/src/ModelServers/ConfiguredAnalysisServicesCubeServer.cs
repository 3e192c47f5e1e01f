/*
 * Adapts an Analysis Services cube server to one configured connection. Each operation reads the
 * connection info from the shared state object and passes it to the inner server, so that state is
 * the one place the connection lives. Connection-test results are written back into the state
 * together with a summary of the settings that were tested. Freshness is judged by comparing that
 * stored summary with one taken from the current settings.
 */
using ObmeDor.Core;
using ObmeDor.Core.Actions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.CubeClient;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.AnalyticEngine.AnalysisServices.Validation;
using ObmeDor.Ssas.Common;
using GarmeFen.Core.Resources.DataSources;


namespace ObmeDor.UI.ModelServers;

public class ConfiguredAnalysisServicesCubeServer
    :
        IConfiguredAnalysisServicesCubeServer
{
    private readonly IAnalysisServicesCubeServer _inner;
    private readonly IAnalysisServicesCubeServerState _state;
    private readonly AnalysisServicesMaxParallelProvider _analysisServicesMaxParallelProvider;

    public ConfiguredAnalysisServicesCubeServer(IAnalysisServicesCubeServer inner, IAnalysisServicesCubeServerState state, AnalysisServicesMaxParallelProvider analysisServicesMaxParallelProvider)
    {
        _inner = inner;
        _state = state;
        _analysisServicesMaxParallelProvider = analysisServicesMaxParallelProvider;
    }

    public void RefreshConnectionStatus()
    {
        // The status is stored before the summary is taken, so the two form a pair.
        // IsConnectionStatusFresh later compares this summary with the live settings, so a later
        // settings change that alters the summary makes the status stale.
        LastKnownConnectionStatus = TestCubeConnection();
        LastCubeTestConnectionSettingSummary = SummarizeCubeTestConnectionSetting;
    }

    public bool IsPowerBIServer => false;

    private AnalysisServicesServerConnectionInfoSettingSummary SummarizeCubeTestConnectionSetting => ConnectionInfo.SummarizeSettings();

    public bool IsConnectionStatusFresh => SummaryComparer.SummariesEqual(LastCubeTestConnectionSettingSummary, SummarizeCubeTestConnectionSetting);

    public IModelNameCheckerFactory NameCheckerFactory => _inner.NameCheckerFactory;

    public ICubeCommandExecutor CreateCubeCommandExecutor(IReadOnlyDatabaseOwner databaseOwner)
    {
        return _inner.CreateCubeCommandExecutor(ConnectionInfo, ConnectionInfo.StorageEngine, databaseOwner);
    }

    public ICubeVersionProvider CreateCubeVersionProvider(IReadOnlyDatabaseOwner databaseOwner)
    {
        return _inner.CreateCubeVersionProvider(databaseOwner, ConnectionInfo);
    }

    /// <summary>
    /// RuleSet and Capabilities build a new object on every read, so each one reflects the
    /// connection info as it stands at that moment.
    /// </summary>
    public IPluginRuleSet RuleSet => new AnalysisServicesRuleSet(ConnectionInfo);

    public ICubeCapabilities Capabilities => new AnalysisServicesCubeCapabilities(
        new AnalysisServicesEnterpriseServerEditionJudge(),
        ConnectionInfo);

    public ICubeIdentifiersGenerator CubeIdentifiersSanitizer
    {
        get
        {
            // Engines other than Ssas use the inner server's generator. For Ssas, each read
            // returns a new generator built on an EmptyNameChecker.
            if (StorageEngine != StorageEngine.Ssas)
                return _inner.CubeIdentifiersGenerator;

            var nameChecker = new EmptyNameChecker();
            ICubeIdentifiersGenerator cubeIdentifiersGenerator = new CubeIdentifiersGenerator(nameChecker);
            return cubeIdentifiersGenerator;
        }
    }

    public StorageEngine StorageEngine => ConnectionInfo.StorageEngine;

    /// <summary>
    /// Computed on each read from the current connection info, so it follows any change made to the
    /// state.
    /// </summary>
    public int MaxParallel => _analysisServicesMaxParallelProvider.GetMaxParallel(ConnectionInfo);
    public ActionResult TestCubeConnection()
    {
        return _inner.TestCubeConnection(ConnectionInfo);
    }

    public ActionResult? LastKnownConnectionStatus
    {
        get => _state.LastKnownConnectionStatus;
        set => _state.LastKnownConnectionStatus = value;
    }

    public AnalysisServicesServerConnectionInfo ConnectionInfo => _state.ConnectionInfo;

    public AnalysisServicesServerConnectionInfoSettingSummary? LastCubeTestConnectionSettingSummary
    {
        get => _state.LastCubeTestConnectionSettingSummary;
        set => _state.LastCubeTestConnectionSettingSummary = value;
    }
}
