/*
 * Describes a data source setting whose Value is a plain string.
 */
namespace ObmeDor.Core.Source;

public interface IDataSourceStringSetting : IDataSourceSetting
{
    string Value { get; }
}
