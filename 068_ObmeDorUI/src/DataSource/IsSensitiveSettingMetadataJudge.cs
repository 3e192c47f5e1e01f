/*
 * Decides whether a data source setting holds sensitive data by matching on its metadata kind.
 * Password settings always count as sensitive, and file and plain string settings follow their own
 * IsSensitive flag. Every other kind listed here counts as not sensitive.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI.DataSource
{
    public static class IsSensitiveSettingMetadataJudge
    {
        public static bool IsSensitiveSetting(
            IDataSourceSettingMetadata settingMetadata)
        {
            return settingMetadata.Match(
                fileSetting => fileSetting.IsSensitive,
                stringSetting => stringSetting.IsSensitive,
                optionedStringSetting => false,
                passwordSetting => true,
                charSetting => false,
                optionedCharSetting => false,
                boolSetting => false,
                longSetting => false,
                optionedLongSetting => false,
                dateTimeSetting => false,
                enumSetting => false,
                stringListSetting => false,
                optionedStringListSetting => false
            );
        }
    }
}
