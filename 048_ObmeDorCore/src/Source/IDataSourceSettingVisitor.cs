/*
 * Gives one Visit overload per setting kind, thirteen in all, each returning T. Setting.Accept
 * takes this visitor. A new overload here must be implemented by every visitor type.
 */
namespace ObmeDor.Core.Source;

/// <summary>
/// T is covariant, so a visitor with a derived result type can stand where a base result type is
/// expected.
/// </summary>
public interface IDataSourceSettingVisitor<out T>
{
    T Visit(IDataSourceStringSetting stringSetting);
    T Visit(IDataSourcePasswordSetting passwordSetting);
    T Visit(IDataSourceCharacterSetting characterSetting);
    T Visit(IDataSourceBooleanSetting booleanSetting);
    T Visit(IDataSourceFileSetting fileSetting);
    T Visit(IDataSourceLongSetting longSetting);
    T Visit(IDataSourceDateTimeSetting dateTimeSetting);
    T Visit(IDataSourceEnumSetting enumSetting);
    T Visit(IDataSourceStringListSetting stringListSetting);
    T Visit(IDataSourceOptionedCharacterSetting optionedCharacterSetting);
    T Visit(IDataSourceOptionedLongSetting optionedLongSetting);
    T Visit(IDataSourceOptionedStringSetting optionedStringSetting);
    T Visit(IDataSourceOptionedStringListSetting optionedStringListSetting);
}
