/*
 * Extension overloads that fetch a setting from a setting collection by the key in a piece of
 * setting metadata, and return it as the setting interface matching that metadata kind. The
 * overload is picked at compile time from the metadata's static type. A caller holding, for
 * example, an IFileDataSourceSettingMetadata gets an IDataSourceFileSetting without writing the
 * cast. Every overload follows the same two steps: GetSettingOrThrow with the metadata's Key, then
 * an explicit cast.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public static class DataSourceSettingCollectionMetadataExtensions
{
    /// <summary>
    /// A null metadata argument fails with NullReferenceException when Key is read, before the
    /// collection is consulted.
    /// </summary>
    public static IDataSourceStringSetting FindUsingMetadata(this IDataSourceSettingCollection settings,
        IStringDataSourceSettingMetadata stringSettingMetadata)
    {
        // The explicit cast throws InvalidCastException if the setting stored under this key does
        // not implement IDataSourceStringSetting.
        return (IDataSourceStringSetting) settings.GetSettingOrThrow(stringSettingMetadata.Key);
    }

    public static IDataSourcePasswordSetting FindUsingMetadata(
        this IDataSourceSettingCollection settings, IPasswordDataSourceSettingMetadata passwordSettingMetadata)
    {
        return (IDataSourcePasswordSetting) settings.GetSettingOrThrow(passwordSettingMetadata.Key);
    }

    public static IDataSourceCharacterSetting FindUsingMetadata(
        this IDataSourceSettingCollection settings, ICharacterDataSourceSettingMetadata characterSettingMetadata)
    {
        return (IDataSourceCharacterSetting) settings.GetSettingOrThrow(characterSettingMetadata.Key);
    }

    /// <summary>
    /// Boolean metadata uses the IBool name while the setting interface is
    /// IDataSourceBooleanSetting; the pair is linked only by this signature.
    /// </summary>
    public static IDataSourceBooleanSetting FindUsingMetadata(
        this IDataSourceSettingCollection settings, IBoolDataSourceSettingMetadata booleanSettingMetadata)
    {
        return (IDataSourceBooleanSetting) settings.GetSettingOrThrow(booleanSettingMetadata.Key);
    }

    public static IDataSourceFileSetting FindUsingMetadata(
        this IDataSourceSettingCollection settings, IFileDataSourceSettingMetadata fileSettingMetadata)
    {
        return (IDataSourceFileSetting) settings.GetSettingOrThrow(fileSettingMetadata.Key);
    }

    public static IDataSourceLongSetting FindUsingMetadata(
        this IDataSourceSettingCollection settings, ILongDataSourceSettingMetadata longSettingMetadata)
    {
        return (IDataSourceLongSetting) settings.GetSettingOrThrow(longSettingMetadata.Key);
    }

    public static IDataSourceDateTimeSetting FindUsingMetadata(
        this IDataSourceSettingCollection settings, IDateTimeDataSourceSettingMetadata dateTimeSettingMetadata)
    {
        return (IDataSourceDateTimeSetting) settings.GetSettingOrThrow(dateTimeSettingMetadata.Key);
    }

    public static IDataSourceEnumSetting FindUsingMetadata(
        this IDataSourceSettingCollection settings, IEnumDataSourceSettingMetadata enumSettingMetadata)
    {
        return (IDataSourceEnumSetting) settings.GetSettingOrThrow(enumSettingMetadata.Key);
    }

    public static IDataSourceStringListSetting FindUsingMetadata(
        this IDataSourceSettingCollection settings, IStringListDataSourceSettingMetadata stringListSettingMetadata)
    {
        return (IDataSourceStringListSetting) settings.GetSettingOrThrow(stringListSettingMetadata.Key);
    }

    /// <summary>
    /// The optioned overloads work the same way, but each optioned metadata kind maps to its own
    /// optioned setting interface. A setting that implements only IDataSourceLongSetting therefore
    /// fails the cast under optioned long metadata.
    /// </summary>
    public static IDataSourceOptionedCharacterSetting FindUsingMetadata(
        this IDataSourceSettingCollection settings,
        IOptionedCharacterDataSourceSettingMetadata optionedCharacterSettingMetadata)
    {
        return (IDataSourceOptionedCharacterSetting) settings.GetSettingOrThrow(optionedCharacterSettingMetadata.Key);
    }

    public static IDataSourceOptionedLongSetting FindUsingMetadata(
        this IDataSourceSettingCollection settings,
        IOptionedLongDataSourceSettingMetadata optionedLongSettingMetadata)
    {
        return (IDataSourceOptionedLongSetting) settings.GetSettingOrThrow(optionedLongSettingMetadata.Key);
    }

    public static IDataSourceOptionedStringSetting FindUsingMetadata(
        this IDataSourceSettingCollection settings,
        IOptionedStringDataSourceSettingMetadata optionedStringSettingMetadata)
    {
        return (IDataSourceOptionedStringSetting) settings.GetSettingOrThrow(optionedStringSettingMetadata.Key);
    }

    public static IDataSourceOptionedStringListSetting FindUsingMetadata(
        this IDataSourceSettingCollection settings,
        IOptionedStringListDataSourceSettingMetadata optionedStringListSettingMetadata)
    {
        return (IDataSourceOptionedStringListSetting) settings.GetSettingOrThrow(optionedStringListSettingMetadata.Key);
    }
}
