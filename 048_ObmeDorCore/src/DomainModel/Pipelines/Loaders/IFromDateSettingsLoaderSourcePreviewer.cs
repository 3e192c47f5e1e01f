/*
 * Previews the data of a date settings loader.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDateSettingsLoaderSourcePreviewer
{
    /// <summary>
    /// Takes only the loader, with no size limit or token.
    /// </summary>
    IDataTable Preview(IFromDateSettingsLoader loader);
}
