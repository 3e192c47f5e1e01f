namespace ObmeDor.Serialization.Converters;

using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Relational;
using ObmeDor.Serialization;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ColumnSelection to and from its serialization model SColumnSelection; implemented by <see cref="ColumnSelectionConverter"/>.
/// </summary>
public interface IColumnSelectionConverter : ISerializationConverter<ColumnSelection, SColumnSelection>
{
}
