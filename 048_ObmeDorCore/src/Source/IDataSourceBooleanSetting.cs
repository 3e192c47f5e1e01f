/*
 * Describes a data source setting that carries a boolean Value besides its key.
 */
namespace ObmeDor.Core.Source;

public interface IDataSourceBooleanSetting : IDataSourceSetting
{
    bool Value { get; }
}
