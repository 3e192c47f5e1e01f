/*
 * Fills in default keys on a loader that reads a table from a data source.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IDefaultKeyPopulator
{
    void Populate(IFromDataSourceTableLoader loader);
}
