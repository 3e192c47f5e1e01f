/*
 * Holds a dimension's name, label and table id as one immutable value.
 */
namespace ObmeDor.MigrationAssistant.CubeSettings;

/// <summary>
/// Record equality compares all three fields, so matching fields give equal instances.
/// </summary>
public record CubeSettingsFinancialDimensionInformation(string Name, string Label, CxTableId TableId);
