/*
 * Holds a schema's columns for the UI. The given sequence is stored as it is, and only the
 * constructor sets it.
 */
using System.Collections.Generic;

using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class SchemaModel
{
    public SchemaModel(IEnumerable<SchemaColumnModel> columns)
    {
        Columns = columns;
    }

    public IEnumerable<SchemaColumnModel> Columns { get; private set; }
}
