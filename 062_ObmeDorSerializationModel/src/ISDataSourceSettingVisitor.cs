/*
 * Declares a visitor with one Visit overload for each of thirteen data source setting types, each
 * returning a result type the caller chooses.
 */
namespace ObmeDor.SerializationModel
{
    /// <summary>
    /// T is covariant, so a visitor that returns a derived type can stand in where one returning
    /// its base type is expected.
    /// </summary>
    public interface ISDataSourceSettingVisitor<out T>
    {
        /// <summary>
        /// The compiler picks an overload from the argument's static type.
        /// </summary>
        T Visit(SDataSourceStringSetting stringSetting);
        T Visit(SDataSourcePasswordSetting passwordSetting);
        T Visit(SDataSourceCharacterSetting characterSetting);
        T Visit(SDataSourceBooleanSetting booleanSetting);
        T Visit(SDataSourceFileSetting fileSetting);
        T Visit(SDataSourceLongSetting longSetting);
        T Visit(SDataSourceDateTimeSetting dateTimeSetting);
        T Visit(SDataSourceEnumSetting enumSetting);
        T Visit(SDataSourceStringListSetting stringListSetting);
        T Visit(SDataSourceOptionedCharacterSetting optionedCharacterSetting);
        T Visit(SDataSourceOptionedLongSetting optionedLongSetting);
        T Visit(SDataSourceOptionedStringSetting optionedStringSetting);
        T Visit(SDataSourceOptionedStringListSetting optionedStringListSetting);
    }
}
