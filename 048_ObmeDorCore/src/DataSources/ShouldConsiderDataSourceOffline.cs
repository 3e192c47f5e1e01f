/*
 * Decides whether a data source should be treated as offline. This happens only when the model
 * allows skipping offline sources, and then by running a live connection test.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
namespace ObmeDor.Core.DataSources;

public class ShouldConsiderDataSourceOffline : IShouldConsiderDataSourceOffline
{
    private readonly IReadOnlyModel model;
    private readonly IDataSourceConnectionTester connectionTester;

    public ShouldConsiderDataSourceOffline(IReadOnlyModel model, IDataSourceConnectionTester connectionTester)
    {
        this.model = model;
        this.connectionTester = connectionTester;
    }

    public async Task<bool> ConsiderOffline(
        IConfiguredDataSource dataSource,
        CancellationToken cancellationToken)
    {
        // With skipping disabled every source counts as online, so no connection test is made.
        if (!model.ModelProcessOptions.SkipOfflineDataSourcesWhenProcessing)
        {
            return false;
        }

        var testResult = await connectionTester.TestConnectionStatus(
            dataSource,
            cancellationToken).ConfigureAwait(false);
            
        // A single failed check in the test result is enough to mark the source offline.
        return testResult.AnyFailed;
    }
}
