/*
 * Describes a setting that holds a string Value together with a Caption string.
 */
namespace ObmeDor.Core.Source;

public interface IDataSourceOptionedStringSetting : IDataSourceSetting
{
    string Caption { get; }
    string Value { get; }
}
