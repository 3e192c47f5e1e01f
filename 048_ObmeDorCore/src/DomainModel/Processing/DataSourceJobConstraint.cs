using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// A constraint which controls the maximum number of parallel executions of a data source materialization
/// stream.
/// </summary>
public class DataSourceJobConstraint : JobConstraint
{
    private readonly IConfiguredDataSource _dataSource;

    public DataSourceJobConstraint(IConfiguredDataSource dataSource)
    {
        _dataSource = dataSource;
    }

    /// <summary>
    /// The limit is read each time it is asked for, so a change to the source's process settings
    /// applies without creating a new constraint.
    /// </summary>
    protected override int MaxAllowed => _dataSource.ProcessSettings.MaxParallelMaterializeSource;
}
