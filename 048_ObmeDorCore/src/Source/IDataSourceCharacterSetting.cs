/*
 * Describes a data source setting that carries a single character as its Value.
 */
namespace ObmeDor.Core.Source;

public interface IDataSourceCharacterSetting : IDataSourceSetting
{
    char Value { get; }
}
