namespace ObmeDor.Serialization.Converters.DataSources;

using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts a reference to a data source (IDataSourceReferenceState) to and from SDataSourceReference; implemented by
/// the modeller's PersistedDataSourceReferenceConverter (068), which knows the data source resources.
/// </summary>
public interface IPersistedDataSourceReferenceConverter : ISerializationConverter<IDataSourceReferenceState, SDataSourceReference>
{
}
