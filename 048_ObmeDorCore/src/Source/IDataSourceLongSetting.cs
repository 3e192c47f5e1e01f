/*
 * Describes a data source setting whose Value is a 64-bit integer.
 */
namespace ObmeDor.Core.Source;

public interface IDataSourceLongSetting : IDataSourceSetting
{
    long Value { get; }
}
