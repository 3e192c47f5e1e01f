/*
 * Describes a materialize source job that also carries the non-null date materialization info it
 * works with.
 */
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IMaterializeFromDateSettingsLoaderSourceJob : 
    IMaterializeSourceJob
{
    [NotNull]
    MaterializeDateInfo MaterializeInfo { get; }
}
