/*
 * Immutable record holding one table's settings: its CxTableId, the unsanitized virtual table id,
 * key columns, duplicate-key handling, and selected columns, calculated columns and lookups.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.MigrationAssistant.CubeXpress;

namespace ObmeDor.MigrationAssistant.CubeSettings;

/// <summary>
/// The debugger shows instances as Schema.Table from CxTableId; for example, Schema "dbo" and Table
/// "Orders" display as dbo.Orders.
/// </summary>
[DebuggerDisplay("{CxTableId.Schema}.{CxTableId.Table}")]
public record CubeSettingsTableInformation(
    CxTableId CxTableId,
    VirtualTableId UnsanitizedTableId,
    IReadOnlyList<string> KeyColumns,
    DuplicateKeyHandlingMethod DuplicateKeyHandlingMethod,
    IReadOnlyList<CubeSettingsColumnInformation> SelectedColumns,
    IReadOnlyList<CubeSettingsCalculatedColumnInformation> CalculatedColumns,
    IReadOnlyList<CubeSettingsLookupInformation> Lookups);
