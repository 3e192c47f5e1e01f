/*
 * Immutable record holding a calculated column's name, expression and result data type.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

public record CalculatedColumn(
    string Name,
    string Expression,
    DataType ExpressionDataType);
