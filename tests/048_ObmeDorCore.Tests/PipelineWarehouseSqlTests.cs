/*
 * Resolves the step hydrater from the modeller container and hydrates a first step from a saved
 * state holding a calculation and a filter. It then publishes that step's transforms for a
 * pipeline loading from a data-source table. A mocked executor renders each CreateView call as SQL
 * Server text, with the resolved view name on one line and the query after it. This lets the test
 * compare the whole chain of views in creation order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Moq;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.Warehouse.MsSqlServer;
using Serilog;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// A pipeline reading a data-source table, whose first step holds a calculated column and a filter, published
/// through the container's processing context, step hydrater and step transforms publisher; the views' SQL comes from 071's generator.
/// </summary>
public class PipelineWarehouseSqlTests
{
    [Fact]
    public void A_loaders_pipeline_publishes_its_calculation_and_filter_views_over_its_staging_table()
    {
        var builder = ModellerContainer.Builder();
        builder.RegisterInstance(Mock.Of<IReadOnlyModel>(m => m.Parameters == new ObmeDor.Core.DomainModel.Parameters.IParameter[0]));
        builder.RegisterInstance(Mock.Of<GarmeFen.Licensing.ILicensedFeaturesProvider>()); // unlicensed: no features
        var references = Mock.Of<IPipelineReferenceFactory>(); // 068's ModellerModule registers the model's
        builder.RegisterInstance(references);
        var container = builder.Build();

        var amount = new Column(new ColumnId("Amount"), new DisplayName("Amount"), new IntegerDataType());
        // Two integer columns form the loader's output. Amount is kept in a variable so the filter
        // refers to the same column object.
        var schema = new PipelineTableSchema(new IColumn[] { new Column(new ColumnId("OrderNo"), new DisplayName("OrderNo"), new IntegerDataType()), amount });
        var filter = new FilterSettings();
        // Keeps rows whose Amount is above 100. The literal is written unquoted in the WHERE
        // clause.
        filter.AddClause(new Clause { Column = new LocalColumnReference(amount), Operator = OperatorType.GreaterThan, ValueExpression = new FilterLiteralClauseExpression("100") });
        // The step's Guid is fixed because it appears, without hyphens, in every generated view
        // name.
        var state = new InitialPassThroughStepState(new Guid("6d1c8a34-0b5e-4f7a-9c1e-2f3a4b5c6d7e"), "Orders", new CalculationTransformSettings(new ICalculationSettings[]
            {
                new SqlExpressionCalculationSettings(new ColumnId("Net"), new DisplayName("Net Amount")) { Expression = "@INALIAS.[Amount] * 0.8" }
            }), new LookupTransformSettings(), new UnmapTransformSettings(), filter, schema, new StepDataInfo(), new ColumnNotes());
        var step = container.Resolve<IStepHydrater>().Hydrate(state, Mock.Of<IRelationshipProviderReference>(), Mock.Of<IIsParentPipelineJudge>(),
            references, null);

        var pipeline = Mock.Of<IPipeline>(p => p.Loader == Mock.Of<IFromDataSourceTableLoader>() && p.Steps == new[] { step } &&
            p.DerivedPipelineName == new PipelineName(new LocalizableString("Orders"), new DatabaseName("Orders"), false));
        var views = new List<string>();
        // With DefaultValue.Mock, members that have no setup return mocks, so executor calls other
        // than CreateView have no effect.
        var executor = new Mock<IWarehouseCommandExecutor> { DefaultValue = DefaultValue.Mock };
        // The same schema info resolves view names and renders the identifiers inside the
        // callback.
        executor.Setup(e => e.SchemaInfo).Returns(MsSqlServerWarehouseSchemaInfo.Default);
        executor.Setup(e => e.CreateView(It.IsAny<ITableId>(), It.IsAny<IQuerySql>(), It.IsAny<ILogger>(), It.IsAny<CancellationToken>()))
            .Callback<ITableId, IQuerySql, ILogger, CancellationToken>((id, query, _, _) => views.Add(
                MsSqlServerWarehouseSchemaInfo.Default.Resolve(id) + "\n" + query.GenerateQuerySql(new MsSqlServerWarehouseQuerySqlGenerator(
                    new MsSqlServerIdentifierSqlGenerator(), MsSqlServerWarehouseSchemaInfo.Default, new MsSqlServerQueryDataTypeNameGenerator()))));

        // The publish context is created from the pipeline first, then passed to the publisher
        // together with the step.
        var context = container.Resolve<IProcessingContextFactory>().CreateContextForPublish(pipeline);
        container.Resolve<IStepTransformsPublisher>().Publish(context, pipeline, step, Mock.Of<IWarehouseOperationContext>(c => c.CommandExecutor == executor.Object &&
            c.PublishedViewRepository == Mock.Of<IPipelinePublishedViewRepository>()),
            ActualLoadType.FullLoad, Mock.Of<ILogger>(), CancellationToken.None);

        // The loader's staging table feeds the calculation view, whose view feeds the filter view (the empty lookup and
        // unmap settings add none); each view is named after the pipeline, step and transform.
        const string calculation = "Orders_S1_6d1c8a340b5e4f7a9c1e2f3a4b5c6d7e_T1_Calculation";
        // The filter view reads Net Amount by name from the calculation view and applies its
        // condition there, not in the calculation view.
        Assert.Equal(new[]
        {
            "Staging." + calculation + "\n" +
            "SELECT\r\n  [InAlias-9iVqtI3GK8].[OrderNo],\r\n  [InAlias-9iVqtI3GK8].[Amount],\r\n" +
            "  ([InAlias-9iVqtI3GK8].[Amount] * 0.8\r\n  ) AS [Net Amount]\r\nFROM [Staging].[Orders] AS [InAlias-9iVqtI3GK8]",
            "Staging.Orders_S1_6d1c8a340b5e4f7a9c1e2f3a4b5c6d7e_T2_Filter\n" +
            $"SELECT\r\n  [{calculation}].[OrderNo],\r\n  [{calculation}].[Amount],\r\n  [{calculation}].[Net Amount]\r\n" +
            $"FROM [Staging].[{calculation}] AS [{calculation}]\r\nWHERE [{calculation}].[Amount] > 100",
        }, views);
    }
}
