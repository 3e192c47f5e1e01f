namespace ObmeDor.Serialization.Converters.DataSources;

using System.Linq;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IDataSourceSummarizedSettings to and from its serialization model SDataSourceSettingCollection; implemented by <see cref="DataSourceSummarizedSettingsSerializationConverter"/>.
/// </summary>
public interface IDataSourceSummarizedSettingsSerializationConverter : ISerializationConverter<IDataSourceSummarizedSettings, SDataSourceSettingCollection>
{
}
