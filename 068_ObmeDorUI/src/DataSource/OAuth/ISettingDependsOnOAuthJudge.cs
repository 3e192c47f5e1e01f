/*
 * Judges whether a setting, from its optioned metadata, depends on OAuth for a given configured
 * data source.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.OAuth;

public interface ISettingDependsOnOAuthJudge
{
    bool SettingDependsOnOAuth<TOption>(IOptionedDataSourceSettingMetadata<TOption> settingMetadata, IConfiguredDataSource dataSource);
}
