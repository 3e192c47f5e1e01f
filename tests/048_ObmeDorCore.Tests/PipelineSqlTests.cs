using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlGraph;
using ObmeDor.Warehouse.MsSqlServer;
using Xunit;

namespace ObmeDor.Core.Tests
{
    /// <summary>
    /// A pipeline's warehouse SQL: the loader's staging table feeds a calculated-column step, whose view feeds a filter
    /// step; each step's query is written by the SQL Server warehouse generator (071).
    /// </summary>
    public class PipelineSqlTests
    {
        private static readonly IQuerySqlGenerator Generator = new MsSqlServerWarehouseQuerySqlGenerator(
            new MsSqlServerIdentifierSqlGenerator(), new PhysicalNames(), new MsSqlServerQueryDataTypeNameGenerator());

        [Fact]
        public void A_loader_a_calculated_column_and_a_filter_give_the_steps_warehouse_sql()
        {
            var amount = new Column(new ColumnId("Amount"), new DisplayName("Amount"), new IntegerDataType());
            var loaderSchema = new PipelineTableSchema(new IColumn[] { new Column(new ColumnId("OrderNo"), new DisplayName("OrderNo"), new IntegerDataType()), amount });

            var netAmount = new SqlExpressionCalculationSettings(new ColumnId("Net"), new DisplayName("Net Amount")) { Expression = "@INALIAS.[Amount] * 0.8" };
            var calculationSettings = new CalculationTransformSettings(new ICalculationSettings[] { netAmount });
            var calculation = new CalculationTransform(
                new HydratedCalculationTransformSettings(calculationSettings, new NoReferences(), null),
                new CalculationSchemaTransform(calculationSettings, new CalculationSchemaColumnGenerator()),
                new CalculationQueryBuilder(new ParameterListValueProvider(new InClauseExpressionValueSplitter()), null, new ParameterTokenReplacer()));

            var filter = new FilterSettings();
            filter.AddClause(new Clause { Column = new LocalColumnReference(amount), Operator = OperatorType.GreaterThan, ValueExpression = new FilterLiteralClauseExpression("100") });
            var filterStep = new FilterTransform(filter, new InvariantStringToDataTypeConverter());

            // The expression names no other pipeline, so the process table id generator is never asked for a table.
            var tableIds = new TableIdGeneratorFactory(null, null).CreateForProcess();
            var calculationSql = calculation.GenerateQuery(new NamedTableId("Staging", "Orders"), null, new NoParameters(), loaderSchema,
                ActualLoadType.FullLoad, tableIds, new PhysicalNames()).GenerateQuerySql(Generator);
            var filterSql = filterStep.GenerateQuery(new NamedTableId("Transform", "Orders_Calculation"), null, new NoParameters(), calculation.GetSchema(loaderSchema),
                ActualLoadType.FullLoad, tableIds, new PhysicalNames()).GenerateQuerySql(Generator);

            // The calculation keeps the input columns and adds the expression, the source table's alias put in for @INALIAS
            // (the expression's closing bracket stands on its own line, so a trailing comment can't swallow it).
            Assert.Equal(
                "SELECT\r\n" +
                "  [InAlias-9iVqtI3GK8].[OrderNo],\r\n" +
                "  [InAlias-9iVqtI3GK8].[Amount],\r\n" +
                "  ([InAlias-9iVqtI3GK8].[Amount] * 0.8\r\n" +
                "  ) AS [Net Amount]\r\n" +
                "FROM [Staging].[Orders] AS [InAlias-9iVqtI3GK8]",
                calculationSql);
            // The filter passes the calculated schema on and keeps the rows its clause matches, the literal typed as the column.
            Assert.Equal(
                "SELECT\r\n" +
                "  [Orders_Calculation].[OrderNo],\r\n" +
                "  [Orders_Calculation].[Amount],\r\n" +
                "  [Orders_Calculation].[Net Amount]\r\n" +
                "FROM [Transform].[Orders_Calculation] AS [Orders_Calculation]\r\n" +
                "WHERE [Orders_Calculation].[Amount] > 100",
                filterSql);
        }

        private sealed class PhysicalNames : INamedTableIdResolver
        {
            public NamedTableId Resolve(ITableId tableId) => (NamedTableId)tableId;
        }

        // The modeller (068) joins these up: the pipeline's parameters and the reference factory of its model.
        private sealed class NoParameters : IPipelineParametersProvider
        {
            public IReadOnlyList<IParameter> ParametersFor(IPipeline pipeline) => new IParameter[0];
        }

        private sealed class NoReferences : IPipelineReferenceFactory
        {
            public IPipelineReference CreatePipelineReference(IPipelineReferenceState referenceState) => throw new System.NotSupportedException();
        }
    }
}
