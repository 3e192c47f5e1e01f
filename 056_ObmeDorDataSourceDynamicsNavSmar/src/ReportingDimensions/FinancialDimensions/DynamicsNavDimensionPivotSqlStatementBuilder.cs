/*
 * Generates one SQL statement that pivots dimension set entries read from @IN into one row per key
 * combination. Each key column is both selected and grouped. Each dimension becomes a MIN over a
 * CASE that yields the value code only on rows carrying that dimension, so other rows contribute
 * NULL. Two warehouse marker columns are aggregated alongside the dimensions. The statement tree
 * is rendered by the injected SQL generator, and the injected resolver names each dimension's
 * output column.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.DimensionLookupPipeline;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

/// <summary>
/// Builds aggregate SQL statements for smart dimension pivot operations.
/// </summary>
public class DynamicsNavDimensionPivotSqlStatementBuilder : IDynamicsNavDimensionPivotSqlStatementBuilder
{
    private readonly IQuerySqlGenerator sqlGenerator;
    private readonly IDynamicsNavDimensionColumnNameResolver dimensionColumnNameResolver;
    /// <summary>
    /// Each enumeration yields new column objects, and each one is aliased with its own source
    /// column name.
    /// </summary>
    private static IEnumerable<QExpressionColumn> WarehouseIncrementalColumns
    {
        get
        {
            // MAX keeps the latest creation time among the rows merged into one output row.
            yield return CreatePelvazoWarehouseColumn(
                "Pelvazo_CreatedTime",
                AggregationFunction.Max);
            // MIN keeps the smallest timestamp among the merged rows.
            yield return CreatePelvazoWarehouseColumn(
                "Pelvazo_Timestamp",
                AggregationFunction.Min);
        }
    }

    /// <summary>
    /// Initialises the SQL statement builder.
    /// </summary>
    /// <param name="sqlGenerator">The SQL generator.</param>
    /// <param name="dimensionColumnNameResolver">The pivot column-name resolver.</param>
    public DynamicsNavDimensionPivotSqlStatementBuilder(
        IQuerySqlGenerator sqlGenerator,
        IDynamicsNavDimensionColumnNameResolver dimensionColumnNameResolver)
    {
        this.sqlGenerator = sqlGenerator;
        this.dimensionColumnNameResolver = dimensionColumnNameResolver;
    }

    /// <summary>
    /// One row per key (the rows of a dimension set read from @IN), with a column per dimension holding
    /// its value code and the warehouse change markers of the rows merged into it.
    /// </summary>
    public string Build(IEnumerable<string> keys, IEnumerable<IDynamicsNavDimension> dimensions)
    {
        var select = new QSelect(new QSourceTable());
        // Every key needs both calls, because a selected column that is neither grouped nor
        // aggregated is rejected by SQL. Separate QColumn instances are created for the select
        // list and the grouping.
        foreach (var key in keys)
        {
            select.AddColumn(CreateColumn(key));
            select.AddGroupBy(CreateColumn(key));
        }

        // Dimension columns follow the key columns in the order the dimensions are given.
        foreach (var dimension in dimensions)
        {
            select.AddColumn(CreateDimensionColumn(dimension));
        }

        select.AddColumns(WarehouseIncrementalColumns);
        return sqlGenerator.GenerateSql(select, true);
    }

    private static QColumn CreateColumn(string name)
    {
        return new QColumn(name);
    }

    private static QExpressionColumn CreatePelvazoWarehouseColumn(
        string sourceName,
        AggregationFunction aggregationFunction)
    {
        return CreateAggregateColumn(
            sourceName,
            new QColumn(sourceName),
            aggregationFunction);
    }

    private QExpressionColumn CreateDimensionColumn(IDynamicsNavDimension dimension)
    {
        return CreateAggregateColumn(
            (string)dimensionColumnNameResolver.GetDatabaseName(dimension),
            CreateDimensionExpression(dimension),
            AggregationFunction.Min);
    }

    /// <summary>
    /// Example: for dimension code X, a row with DimensionCode X yields its DimensionValueCode, and
    /// every other row yields NULL. MIN ignores NULLs, so the group gets X's value code, or NULL if
    /// none of its rows has X. If several rows have X, the smallest value code wins.
    /// </summary>
    private static QCase CreateDimensionExpression(IDynamicsNavDimension dimension)
    {
        return new QCase(
            [
                new QCaseWhenThenStatement(
                    new QTwoExpressionConstraint(
                        new QColumn(DynamicsNavSchema.DimensionSetEntry.Columns.DimensionCode),
                        ConstraintOperator.Equals,
                        new QLiteral(SqlStringDataType.Default, dimension.Code.Value)),
                    new QColumn(DynamicsNavSchema.DimensionSetEntry.Columns.DimensionValueCode))
            ],
            new QLiteral(SqlStringDataType.Default, null));
    }

    private static QExpressionColumn CreateAggregateColumn(
        string name,
        IExpression expression,
        AggregationFunction aggregationFunction)
    {
        return new QExpressionColumn(
            new QAggregateExpression(expression, aggregationFunction),
            name);
    }

    private class QSourceTable : ISelectSource
    {
        public string? ResolveAlias(INamedTableIdResolver tableIdResolver)
        {
            return null;
        }

        public bool RequiresBrackets => false;

        public string GenerateSelectSourceSql(
            IQuerySqlGenerator generator)
        {
            return "@IN";
        }
    }
}
