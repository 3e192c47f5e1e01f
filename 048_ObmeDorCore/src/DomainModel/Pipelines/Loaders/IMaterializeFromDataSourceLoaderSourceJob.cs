/*
 * Describes a materialize source job for data source loaders, exposing its info, its data source,
 * and whether it was skipped.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Source;
using System.Diagnostics.CodeAnalysis;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IMaterializeFromDataSourceLoaderSourceJob : IMaterializeSourceJob
{
    MaterializeSourceInfo MaterializeInfo { get; }
    IConfiguredDataSource DataSource { get; }

    /// <summary>
    /// MemberNotNullWhen tells the compiler that SkipReason is non-null whenever this returns true.
    /// </summary>
    [MemberNotNullWhen(true, nameof(SkipReason))]
    bool WasSkipped { get; }

    DataSourceMigrationSkipReason? SkipReason { get; }
}
