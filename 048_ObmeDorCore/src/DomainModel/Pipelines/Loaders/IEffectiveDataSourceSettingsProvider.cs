/*
 * Computes the effective setting collection from a configured data source and its setting
 * overrides, and can be cancelled.
 */
using System.Threading;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IEffectiveDataSourceSettingsProvider
{
    IDataSourceSettingCollection EffectiveSettings(IConfiguredDataSource dataSource, IDataSourceSettingOverrides settingsOverride, CancellationToken cancellationToken);
}
