using System.Collections.Generic;

namespace ObmeDor.DataSource.Analytics;

/// <summary>
/// How the source suggests one column be shown as an attribute; everything but the column can be
/// set after construction.
/// </summary>
public class SourceAttribute
{
    public SourceAttribute(string columnName)
    {
        ColumnName = columnName;
    }

    public string ColumnName { get; }

    public SourceAttributeDisplayType DisplayType { get; set; }

    public bool Enabled { get; set; }

    public IReadOnlyList<string> AdditionalKeyColumns { get; set; } = new List<string>();

    public string NameColumn { get; set; }

    public bool OrderByName { get; set; }
}
