/*
 * Builds cube-model column descriptors (CColumn) from three kinds of source column: ordinary
 * columns, calculated columns and warehouse table columns. Each overload takes the column name
 * from the injected identifiers generator and the table id from the pipeline. It then maps the
 * column's SQL data type to a cube data type through ConvertDataType. Only a Measure built from an
 * ordinary column gets its name from the measure-specific naming method.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.CubeModel;
using ObmeDor.CubeModel.DataTypes;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.CubeModelBuilders;

/// <summary>
/// Registered through the Autofac attribute as one shared instance behind IColumnGenerator, and its
/// only state is the injected identifiers generator.
/// </summary>
[SingleInstance(As = [typeof(IColumnGenerator)])]
public class ColumnGenerator(ICubeModelIdentifiersGenerator identifiersGenerator) : IColumnGenerator
{
    /// <summary>
    /// Every case uses the same table id and data-type conversion. Measure is the exception in
    /// naming: it calls GenerateMeasureColumnName, which also receives the pipeline, so the measure
    /// name can depend on the pipeline as well as the column. Any value outside the four cases
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public CColumn Generate(IPipeline pipeline, IColumn column, ColumnType columnType) => columnType switch
    {
        ColumnType.Fk => new CColumn(identifiersGenerator.GenerateColumnName(column), identifiersGenerator.GenerateTableId(pipeline), ConvertDataType(column.DataType.ToSqlDataType())),
        ColumnType.Pk => new CColumn(identifiersGenerator.GenerateColumnName(column), identifiersGenerator.GenerateTableId(pipeline), ConvertDataType(column.DataType.ToSqlDataType())),
        ColumnType.Attribute => new CColumn(identifiersGenerator.GenerateColumnName(column), identifiersGenerator.GenerateTableId(pipeline), ConvertDataType(column.DataType.ToSqlDataType())),
        ColumnType.Measure => new CColumn(identifiersGenerator.GenerateMeasureColumnName(pipeline, column), identifiersGenerator.GenerateTableId(pipeline), ConvertDataType(column.DataType.ToSqlDataType())),
        _ => throw new ArgumentOutOfRangeException(nameof(columnType), columnType, null)
    };

    /// <summary>
    /// For a calculated column the type comes from ExpressionDataType, converted to a SQL type
    /// first. All four cases build the same CColumn, so columnType only decides whether the call
    /// throws.
    /// </summary>
    public CColumn Generate(IPipeline pipeline, CalculatedColumn column, ColumnType columnType) => columnType switch
    {
        ColumnType.Fk => new CColumn(identifiersGenerator.GenerateColumnName(column), identifiersGenerator.GenerateTableId(pipeline), ConvertDataType(column.ExpressionDataType.ToSqlDataType())),
        ColumnType.Pk => new CColumn(identifiersGenerator.GenerateColumnName(column), identifiersGenerator.GenerateTableId(pipeline), ConvertDataType(column.ExpressionDataType.ToSqlDataType())),
        ColumnType.Attribute => new CColumn(identifiersGenerator.GenerateColumnName(column), identifiersGenerator.GenerateTableId(pipeline), ConvertDataType(column.ExpressionDataType.ToSqlDataType())),
        ColumnType.Measure => new CColumn(identifiersGenerator.GenerateColumnName(column), identifiersGenerator.GenerateTableId(pipeline), ConvertDataType(column.ExpressionDataType.ToSqlDataType())),
        _ => throw new ArgumentOutOfRangeException(nameof(columnType), columnType, null)
    };

    /// <summary>
    /// WarehouseTableColumn.DataType is already a SqlDataType, so it is passed to ConvertDataType
    /// without a ToSqlDataType step. As above, all four cases give identical results.
    /// </summary>
    public CColumn Generate(IPipeline pipeline, WarehouseTableColumn column, ColumnType columnType) => columnType switch
    {
        ColumnType.Fk => new CColumn(identifiersGenerator.GenerateColumnName(column), identifiersGenerator.GenerateTableId(pipeline), ConvertDataType(column.DataType)),
        ColumnType.Pk => new CColumn(identifiersGenerator.GenerateColumnName(column), identifiersGenerator.GenerateTableId(pipeline), ConvertDataType(column.DataType)),
        ColumnType.Attribute => new CColumn(identifiersGenerator.GenerateColumnName(column), identifiersGenerator.GenerateTableId(pipeline), ConvertDataType(column.DataType)),
        ColumnType.Measure => new CColumn(identifiersGenerator.GenerateColumnName(column), identifiersGenerator.GenerateTableId(pipeline), ConvertDataType(column.DataType)),
        _ => throw new ArgumentOutOfRangeException(nameof(columnType), columnType, null)
    };

    /// <summary>
    /// Match needs one handler per SQL type variant. Only string and binary carry a value over,
    /// their Length, and the other handlers ignore their argument. The cast on the first lambda
    /// fixes ICubeDataType as the common result type, so the later lambdas can return their
    /// concrete types.
    /// </summary>
    private static ICubeDataType ConvertDataType(SqlDataType dataType) => dataType.Match(
        integerDataType => (ICubeDataType)new IntegerCubeDataType(),
        stringDataType => new StringCubeDataType(stringDataType.Length),
        dateTimeDataType => new DateTimeCubeDataType(),
        numericDataType => new NumericCubeDataType(),
        binaryDataType => new BinaryCubeDataType(binaryDataType.Length),
        booleanDataType => new BooleanCubeDataType(),
        dateDataType => new DateCubeDataType());
}
