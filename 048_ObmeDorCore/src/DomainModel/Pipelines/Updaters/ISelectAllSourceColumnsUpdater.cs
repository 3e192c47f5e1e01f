/*
 * Declares selecting every source column on a column-selection loader, with no pipeline argument.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISelectAllSourceColumnsUpdater
{
    void SelectAllSourceColumns(ILoaderWithColumnSelection loader);
}
