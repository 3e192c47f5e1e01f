namespace ObmeDor.Serialization.Converters;

using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.CubeModel;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IColumnNotes to and from its serialization model IList<SColumnNote>; implemented by <see cref="ColumnNoteConverter"/>.
/// </summary>
public interface IColumnNoteConverter : ISerializationConverter<IColumnNotes, IList<SColumnNote>>
{
}
