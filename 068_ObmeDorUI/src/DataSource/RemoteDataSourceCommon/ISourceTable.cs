using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon;

/// <summary>
/// Metadata for tables that are fetched over the proxy but not read yet
/// </summary>
public interface ISourceTable
{
    VirtualTableId TableId { get; }
    string Description { get; }
    string Label { get; }
    /// <summary>
    /// Null when the source did not report a row count.
    /// </summary>
    int? RowCount { get; }
    bool SelectByDefault { get; }
    /// <summary>
    /// Null when the table does not belong to a module.
    /// </summary>
    string? Module { get; }
    bool IsHidden { get; }
    bool IsCustom { get; }
}
