using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using Serilog;

namespace ObmeDor.FinancialDimensions;

/// <summary>
/// Drops the data source's cached table schemas when the judge says so, so the steps after it read
/// the source's schema afresh.
/// </summary>
public class RefreshDataSourceSchemaJob : AsyncJob
{
    private readonly IConfiguredDataSource _dataSource;
    private readonly IShouldRefreshDataSourceSchemaJudge _judge;
    private readonly ICacheInvalidator _cacheInvalidator;

    public RefreshDataSourceSchemaJob(IConfiguredDataSource dataSource, IShouldRefreshDataSourceSchemaJudge judge, ICacheInvalidator cacheInvalidator)
    {
        _dataSource = dataSource;
        _judge = judge;
        _cacheInvalidator = cacheInvalidator;
    }

    /// <summary>Whether the schema was dropped (false until the job has run).</summary>
    public bool Refreshed { get; private set; }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
    {
        if (await _judge.ShouldRefreshSchema(cancellationToken).ConfigureAwait(false))
        {
            _cacheInvalidator.InvalidateTables(_dataSource);
            Refreshed = true;
        }
    }
}
