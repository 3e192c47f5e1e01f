/*
 * Returns a data table preview of a data entry loader's contents.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataEntryLoaderSourcePreviewer
{
    IDataTable Preview(
        IFromDataEntryLoader loader
        );
}
