namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ISourceTables to and from its serialization model SSourceTables; implemented by <see cref="SourceTablesConverter"/>.
/// </summary>
public interface ISourceTablesConverter : ISerializationConverter<ISourceTables, SSourceTables>
{
}
