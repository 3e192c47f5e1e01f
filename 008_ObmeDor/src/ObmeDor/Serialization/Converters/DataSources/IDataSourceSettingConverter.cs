namespace ObmeDor.Serialization.Converters.DataSources;

using System.Linq;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IDataSourceSetting to and from its serialization model ISDataSourceSetting; implemented by <see cref="DataSourceSettingConverter"/>.
/// </summary>
public interface IDataSourceSettingConverter : ISerializationConverter<IDataSourceSetting, ISDataSourceSetting>
{
}
