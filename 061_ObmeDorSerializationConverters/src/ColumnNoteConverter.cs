/*
 * Converts per-column notes between the domain's notes map, keyed by column id, and a flat list of
 * id and note records. Each id goes through the injected column id converter.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.CubeModel;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IColumnNoteConverter) })]
    public class ColumnNoteConverter : ReferenceTypeConverter<IColumnNotes, IList<SColumnNote>>, IColumnNoteConverter
    {
        private IColumnIdConverter _columnIdConverter;

        public ColumnNoteConverter(IColumnIdConverter columnIdConverter)
        {
            _columnIdConverter = columnIdConverter;
        }

        // Produces one record per entry of Notes, in its enumeration order, and copies the note
        // text unchanged.
        protected override IList<SColumnNote> ToSerializationModelWhenNotNull(IColumnNotes domainModel)
        {
            return domainModel.Notes.Select(c => new SColumnNote()
            {
                ColumnId = _columnIdConverter.ToSerializationModel(c.Key),
                Note = c.Value
            }).ToList();
        }

        // ToDictionary throws ArgumentException if two records convert to the same column id; an
        // empty list gives empty notes.
        protected override IColumnNotes ToDomainModelWhenNotNull(IList<SColumnNote> serializationModel)
        {
            return new ColumnNotes(serializationModel.ToDictionary(c => _columnIdConverter.ToDomainModel(c.ColumnId),
                    c => c.Note));
        }
    }
}
