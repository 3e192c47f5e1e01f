using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Cube;

/// <summary>
/// A column a smart data source's cube model adds to a pipeline's cube table: its name, the SQL
/// expression computing it and the expression's data type (argument order as the smart cube
/// models build it).
/// </summary>
public record CalculatedColumn(string Name, string Expression, DataType ExpressionDataType);
