/*
 * Formatted result of a pivot table query: name, current members, settings, messages, the cell
 * matrix and the outer table border, stamped with the local time of construction.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.PivotTables;

public class FormattedPivotTableSnapshot
{
    public FormattedPivotTableSnapshot(string name,
                                       string currentMembers,
                                       PivotTableSettings settings,
                                       IEnumerable<FormattedMessage> messages,
                                       IPivotTableMatrix<FormattedPivotTableCell> cells,
                                       CellBorder tableBorder)
    {
        // Name, current members and messages must be non-null; settings, cells and table border
        // are stored as given, including null.
        Name = name ?? throw new ArgumentNullException(nameof(name));
        CurrentMembers = currentMembers ?? throw new ArgumentNullException(nameof(currentMembers));
        ExecutedOn = DateTime.Now;
        Settings = settings;
        Messages = messages ?? throw new ArgumentNullException(nameof(messages));
        Cells = cells;
        TableBorder = tableBorder;
    }

    /// <summary>
    /// Builds an empty snapshot with no current members, no messages, an empty matrix and a default
    /// border, keeping only name and settings.
    /// </summary>
    public FormattedPivotTableSnapshot(string name, PivotTableSettings settings)
        : this(name,
               string.Empty,
               settings,
               Array.Empty<FormattedMessage>(),
               PivotTableMatrix<FormattedPivotTableCell>.Empty,
               new CellBorder())
    { }

    public string Name { get; }

    public string CurrentMembers { get; }

    public DateTime ExecutedOn { get; }

    public PivotTableSettings Settings { get; }

    public IEnumerable<FormattedMessage> Messages { get; }

    public IPivotTableMatrix<FormattedPivotTableCell> Cells { get; }

    public CellBorder TableBorder { get; }
}
