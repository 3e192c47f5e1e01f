/*
 * Holds one text note per column id, which can be read one at a time or all together as a
 * read-only dictionary and set one at a time.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IColumnNotes
    {
        string GetNote(ColumnId columnId);
        void SetNote(ColumnId columnId, string note);
        IReadOnlyDictionary<ColumnId, string> Notes { get; }
    }
}
