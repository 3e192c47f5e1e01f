/*
 * Builds the org hierarchies pipeline as a job. It creates a source pipeline for the org
 * hierarchies virtual table, adds it to the model, makes it materialize as a table, and imports
 * the source lookups and relationships. It then appends the Key and IsCurrent SQL calculations to
 * the last step. The result is exposed through Pipeline. A DataSourceException is logged and kept
 * instead, which makes IsInError true while Pipeline stays null. The pipeline is added to the
 * model before configuration, so a DataSourceException raised while configuring leaves it in the
 * model without the calculations.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using IModel = ObmeDor.Core.DomainModel.IModel;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;

/// <summary>
/// Builds the org hierarchies pipeline from the data source's org hierarchies table, the pipeline
/// each org hierarchy's dimension pipeline is derived from (DynamicsAxOrgHierarchyPipelineFactory).
/// It gains the Key and IsCurrent calculations of DynamicsAxOrgHierarchiesPipeline, which the
/// hierarchy pipelines key on.
/// </summary>
public class CreateOrgHierarchiesPipelineJob : AsyncJob, ICreatePipelineJob
{
    private readonly IModel model;
    private readonly IConfiguredDataSource dataSource;
    private readonly IOldPipelineFactory pipelineFactory;

    public CreateOrgHierarchiesPipelineJob(IModel model, IConfiguredDataSource dataSource, IOldPipelineFactory pipelineFactory)
    {
        this.model = model;
        this.dataSource = dataSource;
        this.pipelineFactory = pipelineFactory;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
    {
        // As for the financial tag pipeline, only a DataSourceException is recorded; any other
        // exception propagates.
        try
        {
            var pipeline = await pipelineFactory.CreateSourcePipeline(model, dataSource, DynamicsAxOrgHierarchiesTable.TableId, cancellationToken)
                                                .ConfigureAwait(false);

            model.AddPipeline(pipeline);

            pipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);

            // Configuring must come before the calculations are added, because they are attached
            // to whichever step is last once configuring has finished.
            await pipelineFactory.ConfigurePipeline(pipeline, importSourceLookups: true, importSourceRelationships: true, cancellationToken)
                                 .ConfigureAwait(false);

            // Last throws InvalidOperationException when there are no steps; that is not a
            // DataSourceException, so it escapes the catch below.
            var calculations = pipeline.State.Steps.Last().CalculationTransformSettings;
            calculations.AddSettings(Calculation(DynamicsAxOrgHierarchiesPipeline.Columns.Key, DynamicsAxOrgHierarchiesPipeline.KeyExpression, StringDataType.Default));
            calculations.AddSettings(Calculation(DynamicsAxOrgHierarchiesPipeline.Columns.IsCurrent, DynamicsAxOrgHierarchiesPipeline.IsCurrentExpression, new BooleanDataType()));

            // Assigned only after every earlier step has succeeded, so Pipeline is null whenever
            // the job ends in error.
            Pipeline = pipeline;
        }
        catch (DataSourceException ex)
        {
            logger.Warning(ex, "An error occurred whilst creating the Org Hierarchies pipeline");

            DataSourceException = ex;
        }
    }

    /// <summary>
    /// Each call makes a fresh ColumnId and uses the name as both display and database name. The
    /// same data type is written as both the detected type and the override.
    /// </summary>
    private static SqlExpressionCalculationSettings Calculation(string name, string expression, DataType dataType) =>
        new SqlExpressionCalculationSettings(ColumnId.New(), new DatabaseObjectName(new DisplayName(name), new DatabaseName(name)))
        {
            Expression = expression,
            DetectedDataType = dataType,
            DataTypeOverride = dataType
        };

    public VirtualTableId TableId => DynamicsAxOrgHierarchiesTable.TableId;

    public IPipeline? Pipeline { get; private set; }

    public DataSourceException? DataSourceException { get; private set; }

    protected override bool IsInError => DataSourceException is not null;
}
