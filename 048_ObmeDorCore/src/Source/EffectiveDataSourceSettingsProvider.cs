/*
 * Computes a data source's effective settings. It first asks the data source which of the given
 * overrides are overridable. It then applies each of those over the base settings with
 * ChangeSetting, in order, and each call returns the collection the next one builds on.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
namespace ObmeDor.Core.Source;

[SingleInstance(As = [typeof(IEffectiveDataSourceSettingsProvider)])]
public class EffectiveDataSourceSettingsProvider : IEffectiveDataSourceSettingsProvider
{
    public IDataSourceSettingCollection EffectiveSettings(IConfiguredDataSource dataSource,
        IDataSourceSettingOverrides settingsOverride, CancellationToken cancellationToken)
    {
        var overridableSettings = dataSource.GetOverridableSettings(settingsOverride.Settings, cancellationToken);

        var effective = dataSource.Settings;
        foreach (var setting in overridableSettings.Settings)
        {
            effective = effective.ChangeSetting(setting);
        }

        return effective;
    }
}
