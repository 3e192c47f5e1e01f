/*
 * Declares an asynchronous, cancellable lookup of setting metadata for the given keys, returned
 * ordered by their dependencies.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceSettingsProvider
{
    Task<IEnumerable<IDataSourceSettingMetadata>> GetSettingsOrderedByDependencies(IEnumerable<string> settingKeys, CancellationToken cancellationToken);
}
