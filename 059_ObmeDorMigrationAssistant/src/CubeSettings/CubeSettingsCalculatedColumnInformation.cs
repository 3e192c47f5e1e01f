/*
 * Carries one calculated column's name, expression, data type and calculation stage together.
 */
using ObmeDor.MigrationAssistant.CubeXpress.StagingModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.MigrationAssistant.CubeSettings;

/// <summary>
/// As a positional record, two instances with equal values compare equal.
/// </summary>
public record CubeSettingsCalculatedColumnInformation(string ColumnName, string Expression, DataType DataType, ComputedCalcType CalculationStage);
