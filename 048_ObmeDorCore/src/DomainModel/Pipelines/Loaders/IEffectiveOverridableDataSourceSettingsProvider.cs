/*
 * Returns the effective settings for a configured data source given its overrides, as a
 * DataSourceEffectiveSettings, and can be cancelled.
 */
using System.Threading;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IEffectiveOverridableDataSourceSettingsProvider
{
    DataSourceEffectiveSettings GetOverrideSettingsForDataSource(IConfiguredDataSource dataSource, IDataSourceSettingOverrides dataSourceSettingsOverride, CancellationToken cancellationToken);
}
