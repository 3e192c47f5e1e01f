/*
 * Describes a file-kind data source setting whose Value is a string.
 */
namespace ObmeDor.Core.Source;

public interface IDataSourceFileSetting : IDataSourceSetting
{
    string Value { get; }
}
