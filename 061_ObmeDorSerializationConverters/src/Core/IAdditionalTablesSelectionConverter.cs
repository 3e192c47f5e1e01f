namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts a table loader's AdditionalTablesSelection to and from SAdditionalTablesSelection; implemented by
/// <see cref="AdditionalTablesSelectionConverter"/>.
/// </summary>
public interface IAdditionalTablesSelectionConverter : ISerializationConverter<AdditionalTablesSelection, SAdditionalTablesSelection>
{
}
