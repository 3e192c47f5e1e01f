namespace ObmeDor.Serialization.Converters.Core;

using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts SupportedSourceDeleteTables to and from its serialization model SSupportedSourceDeleteTables; implemented by <see cref="SupportedSourceDeletesTablesConverter"/>.
/// </summary>
public interface ISupportedSourceDeletesTablesConverter : ISerializationConverter<SupportedSourceDeleteTables, SSupportedSourceDeleteTables>
{
}
