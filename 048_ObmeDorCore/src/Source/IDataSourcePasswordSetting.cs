/*
 * Describes a password setting with a string Value, visited separately from plain strings.
 */
namespace ObmeDor.Core.Source;

public interface IDataSourcePasswordSetting : IDataSourceSetting
{
    string Value { get; }
}
