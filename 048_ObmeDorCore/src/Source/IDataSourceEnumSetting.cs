/*
 * Describes an enum-kind data source setting with a string Value and a Caption string.
 */
namespace ObmeDor.Core.Source;

public interface IDataSourceEnumSetting : IDataSourceSetting
{
    string Caption { get; }
    string Value { get; }
}
