/*
 * A visitor over thirteen setting-metadata kinds, returning T, with
 * IDataSourceSettingMetadata.Accept as its entry point. Plain and optioned variants are separate
 * overloads. As a result, string, string-list, character and long settings each appear twice, once
 * without options and once with them. Adding a new setting kind means adding an overload here, and
 * every visitor implementation must then handle it.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDataSourceSettingMetadataVisitor<out T>
    {
        T Visit(IFileDataSourceSettingMetadata fileDataSourceSettingMetadata);
        T Visit(IStringDataSourceSettingMetadata stringDataSourceSettingMetadata);
        T Visit(IPasswordDataSourceSettingMetadata passwordDataSourceSettingMetadata);
        T Visit(ICharacterDataSourceSettingMetadata charDataSourceSettingMetadata);
        T Visit(IBoolDataSourceSettingMetadata boolDataSourceSettingMetadata);
        T Visit(ILongDataSourceSettingMetadata longDataSourceSettingMetadata);
        T Visit(IDateTimeDataSourceSettingMetadata dateTimeDataSourceSettingMetadata);
        /// <summary>
        /// Enum settings are already optioned over strings, as IEnumDataSourceSettingMetadata
        /// shows, yet they get their own overload instead of sharing the optioned-string one.
        /// </summary>
        T Visit(IEnumDataSourceSettingMetadata enumDataSourceSettingMetadata);
        T Visit(IStringListDataSourceSettingMetadata stringListDataSourceSettingMetadata);
        T Visit(IOptionedCharacterDataSourceSettingMetadata optionedCharDataSourceSettingMetadata);
        T Visit(IOptionedLongDataSourceSettingMetadata optionedLongDataSourceSettingMetadata);
        T Visit(IOptionedStringDataSourceSettingMetadata optionedStringDataSourceSettingMetadata);
        T Visit(IOptionedStringListDataSourceSettingMetadata optionedStringListDataSourceSettingMetadata);
    }
}
