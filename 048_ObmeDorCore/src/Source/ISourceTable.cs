using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.Source;

/// <summary>
/// This is a DTO that has come from the DataSourceConnector.
/// It is only an abstraction of the IVirtualTable, and does not contain additional validation
/// or house generating schemas.
/// </summary>
public interface ISourceTable
{
    VirtualTableId TableId { get; }
    string Description { get; }
    /// <summary>
    /// Labels always come from the data connector and are what are shown to the user in the UI.
    /// In some DC's, the table names are intentionally mangled internally and thus not human-friendly.
    /// The Labels intentionally protect the user from this facet of the data sources without requiring
    /// each data connector implementation haing code to "un-mangle" its table names.
    /// </summary>
    string Label { get; }
    /// <summary>
    /// Null when the connector does not report a row count.
    /// </summary>
    int? RowCount { get; }
    /// <summary>
    /// When true, the table starts selected in the UI.
    /// </summary>
    bool SelectByDefault { get; }
    string Module { get; }
    /// <summary>
    /// Tables the connector links to this table; use them to suggest related tables.
    /// </summary>
    IReadOnlyList<VirtualTableId> RelatedTables { get; }
    /// <summary>
    /// Hidden tables stay in the list but are not shown to the user.
    /// </summary>
    bool IsHidden { get; }
    bool IsCustom { get; }
}
