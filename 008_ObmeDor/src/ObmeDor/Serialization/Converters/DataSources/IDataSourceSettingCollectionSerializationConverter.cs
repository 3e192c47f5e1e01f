namespace ObmeDor.Serialization.Converters.DataSources;

using System;
using System.Linq;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IDataSourceSettingCollection to and from its serialization model SDataSourceSettingCollection; implemented by <see cref="DataSourceSettingCollectionSerializationConverter"/>.
/// </summary>
public interface IDataSourceSettingCollectionSerializationConverter : ISerializationConverter<IDataSourceSettingCollection, SDataSourceSettingCollection>
{
}
