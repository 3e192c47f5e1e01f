/*
 * Keeps an optional text note for each column id in a concurrent dictionary. Setting an empty note
 * deletes the entry, and reads of the whole map get a copy.
 */
using System.Collections.Concurrent;
using ObmeDor.Core.Relational;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public class ColumnNotes : IColumnNotes
{
    private readonly ConcurrentDictionary<ColumnId, string> _notes;

    public ColumnNotes()
    {
        _notes = new ConcurrentDictionary<ColumnId, string>();
    }
    public ColumnNotes(IDictionary<ColumnId, string> notes)
    {
        _notes = new ConcurrentDictionary<ColumnId, string>(notes);
    }

    public string? GetNote(ColumnId columnId) => _notes.Get(columnId);

    public void SetNote(ColumnId columnId, string? note)
    {
        // Null or empty notes remove the entry instead of being stored, and removing an id that
        // has no note does nothing.
        if (note.IsNullOrEmpty())
        {
            _notes.TryRemove(columnId, out _);
            return;
        }
        
        _notes[columnId] = note;
    }

    /// <summary>
    /// Builds a new Dictionary on each read, so callers cannot change the notes through it, and
    /// later SetNote calls do not show up in a copy already taken.
    /// </summary>
    public IReadOnlyDictionary<ColumnId, string> Notes => new Dictionary<ColumnId, string>(_notes);
}
