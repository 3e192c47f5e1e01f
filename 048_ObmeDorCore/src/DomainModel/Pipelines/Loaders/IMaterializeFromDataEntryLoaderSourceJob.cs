/*
 * Describes a materialize source job for data entry loaders that exposes its materialize info.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IMaterializeFromDataEntryLoaderSourceJob : IMaterializeSourceJob
{
    MaterializeDataEntryInfo MaterializeInfo { get; }
}
