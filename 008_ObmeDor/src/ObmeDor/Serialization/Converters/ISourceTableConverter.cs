namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ISourceTable to and from its serialization model SSourceTable; implemented by <see cref="SourceTableConverter"/>.
/// </summary>
public interface ISourceTableConverter : ISerializationConverter<ISourceTable, SSourceTable>
{
}
