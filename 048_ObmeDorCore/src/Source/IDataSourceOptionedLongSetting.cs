/*
 * Describes a setting that holds a long Value together with a Caption string.
 */
namespace ObmeDor.Core.Source;

public interface IDataSourceOptionedLongSetting : IDataSourceSetting
{
    string Caption { get; }
    long Value { get; }
}
