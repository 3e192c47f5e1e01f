/*
 * Describes a setting that holds one character Value together with a Caption string.
 */
namespace ObmeDor.Core.Source;

public interface IDataSourceOptionedCharacterSetting : IDataSourceSetting
{
    string Caption { get; }
    char Value { get; }
}
