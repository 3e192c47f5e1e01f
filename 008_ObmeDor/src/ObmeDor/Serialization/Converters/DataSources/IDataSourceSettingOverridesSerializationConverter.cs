namespace ObmeDor.Serialization.Converters.DataSources;

using System;
using System.Linq;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IDataSourceSettingOverrides to and from its serialization model SDataSourceSettingCollection; implemented by <see cref="DataSourceSettingOverridesSerializationConverter"/>.
/// </summary>
public interface IDataSourceSettingOverridesSerializationConverter : ISerializationConverter<IDataSourceSettingOverrides, SDataSourceSettingCollection>
{
}
