using System.Collections.Generic;

namespace ObmeDor.MigrationAssistant.CubeSettings;

/// <summary>
/// What the import reads from a CubeXpress cube's settings (CubeSettingsInformationProvider): the source's financial
/// dimensions, the tables that can be imported from the chosen data source, the cube's languages (LCIDs; en-US when
/// none is valid) and its date dimension (null when the cube has none).
/// </summary>
public record CubeSettingsInformation(
    IReadOnlyList<CubeSettingsFinancialDimensionInformation> FinancialDimensionInformation,
    IReadOnlyList<CubeSettingsTableInformation> TableInformation,
    IReadOnlyList<int> AvailableLanguages,
    DateDimensionSettingsInformation DateDimensionSettings);

/// <summary>A selected (not computed) column of a table.</summary>
public record CubeSettingsColumnInformation(string ColumnName);

/// <summary>A relationship between two tables, by its column mappings.</summary>
public record CubeSettingsRelationshipInformation(
    CxTableId FromTableId,
    CxTableId ToTableId,
    IReadOnlyList<CubeSettingsRelationshipMappingInformation> Mappings);

/// <summary>One side of a mapping is either a column (…IsColumn) or a constant value.</summary>
public record CubeSettingsRelationshipMappingInformation(
    string FromColumn,
    string FromValue,
    bool FromColumnIsColumn,
    string ToColumn,
    string ToValue,
    bool ToColumnIsColumn);

/// <summary>
/// A column a table looks up from another table (the last table of the relationship path): the column's name in the
/// host table and in the source table.
/// </summary>
public record CubeSettingsLookupInformation(
    CxTableId HostTableId,
    string ColumnNameInHost,
    string ColumnNameInSource,
    IReadOnlyList<CubeSettingsRelationshipInformation> RelationshipPath);
