/*
 * Judges from optioned setting metadata alone, with no data source, whether the setting uses the
 * connection.
 */
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.DataSource.OAuth;

public interface ISettingUsesConnectionJudge
{
    bool SettingUsesConnection<TOption>(IOptionedDataSourceSettingMetadata<TOption> settingMetadata);
}
