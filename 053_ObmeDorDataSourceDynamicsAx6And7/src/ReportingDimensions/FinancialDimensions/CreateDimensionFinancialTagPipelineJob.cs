/*
 * Builds a new pipeline over the Dynamics AX dimension financial tag table, adds it to the model
 * and enriches it with two lookups. The first step gets a lookup that follows the tag's
 * relationship to the category pipeline and then the category's relationship to the dimension
 * attribute pipeline, bringing in the attribute NAME. A mapping step is then appended, and it gets
 * a lookup into the attribute value pipeline through a two-clause relationship built here. The
 * category, dimension attribute and attribute value pipelines must already exist in the model for
 * the same data source. A DataSourceException is logged and stored, which makes IsInError true; on
 * success the pipeline is exposed through Pipeline.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using IModel = ObmeDor.Core.DomainModel.IModel;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;

public class CreateDimensionFinancialTagPipelineJob : AsyncJob, ICreatePipelineJob
{
    private readonly IModel model;
    private readonly IConfiguredDataSource dataSource;
    private readonly IOldPipelineFactory pipelineFactory;
    private readonly ILookupSettingsFactory lookupSettingsFactory;
    private readonly IPipelineColumnSearch pipelineColumnSearch;
    private readonly IRelationshipImporter relationshipImporter;
    private readonly IModelPipelineSearch modelPipelineSearch;
    private readonly IPipelineReferenceStateFactory pipelineReferenceStateFactory;
    private readonly IStepAdder stepAdder;

    public CreateDimensionFinancialTagPipelineJob(
        IModel model,
        IConfiguredDataSource dataSource,
        IOldPipelineFactory pipelineFactory,
        ILookupSettingsFactory lookupSettingsFactory,
        IPipelineColumnSearch pipelineColumnSearch,
        IRelationshipImporter relationshipImporter,
        IModelPipelineSearch modelPipelineSearch,
        IPipelineReferenceStateFactory pipelineReferenceStateFactory,
        IStepAdder stepAdder)
    {
        this.model = model;
        this.dataSource = dataSource;
        this.pipelineFactory = pipelineFactory;
        this.lookupSettingsFactory = lookupSettingsFactory;
        this.pipelineColumnSearch = pipelineColumnSearch;
        this.relationshipImporter = relationshipImporter;
        this.modelPipelineSearch = modelPipelineSearch;
        this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        this.stepAdder = stepAdder;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            // The pipeline is added to the model, switched to table materialization and only then
            // configured with source lookups and relationships imported. After configuration,
            // pipeline.CubeRelationships must contain the relationship to the category pipeline,
            // or the Single search below throws.
            var pipeline = await pipelineFactory.CreateSourcePipeline(
                               model,
                               dataSource,
                               DynamicsAxDimensionFinancialTagTable.TableId,
                               cancellationToken)
                                                .ConfigureAwait(false);

            model.AddPipeline(pipeline);

            pipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);

            await pipelineFactory.ConfigurePipeline(pipeline, importSourceLookups: true, importSourceRelationships: true, cancellationToken)
                                 .ConfigureAwait(false);

            // FindPipeline throws InvalidOperationException when no category pipeline exists. The
            // catch below handles only DataSourceException, so that error escapes the job.
            var categoryPipeline = FindPipeline(DynamicsAxDimensionAttributeDirCategoryTable.TableId);

            // A relationship whose ResolvePrimaryKey returns null counts as a non-match. Zero or
            // several matches make Single throw, and the catch below does not handle that.
            var categoryRelationship = pipeline.CubeRelationships.Single(r => r.ResolvePrimaryKey()?.Equals(categoryPipeline) ?? false);

            // The lookup is built from the relationship's state entry, matched by Id, not from the
            // relationship model itself.
            var categoryState = pipeline.State.CubeRelationshipsState.CubeRelationshipStates.Single(r => r.Id == categoryRelationship.Id);

            var categoryLookupSettings = CreateCategoryLookup(categoryState, categoryPipeline);

            // Configuration must leave exactly one step, because Single throws otherwise. The
            // category lookup is attached to that step, before the mapping step exists.
            pipeline.State.Steps.Single().LookupTransformSettings.AddSettings(categoryLookupSettings);

            // The new mapping step is inserted after the current last step with a fresh id. The
            // attribute value lookup added below targets State.Steps.Last(), so it relies on this
            // step being last.
            stepAdder.AddStep(
                pipeline,
                pipeline.Steps.Last().Id,
                new MappingStepFactory(),
                Guid.NewGuid(),
                "Lookup attribute value");

            // The relationship is built as state and then imported into the pipeline. The imported
            // model is what the lookup settings factory consumes.
            var attributeValueRelationship = CreateAttributeValueRelationship(pipeline);

            var attributeValueRelationshipModel = relationshipImporter.Import(pipeline, attributeValueRelationship);

            var attributeValuePipeline = FindPipeline(DynamicsAxDimensionAttributeValueTable.TableId);

            // The attribute value RECID is the looked-up value, and it is shown under the name
            // DIMENSIONATTRIBUTEVALUE.
            var attributeValueColumn = pipelineColumnSearch.GetColumn(attributeValuePipeline, "RECID");

            var attributeValueLookupGroup = lookupSettingsFactory.Create(attributeValueRelationshipModel, attributeValueColumn, new DisplayName("DIMENSIONATTRIBUTEVALUE"));

            pipeline.State.Steps.Last().LookupTransformSettings.AddSettings(attributeValueLookupGroup);

            // Pipeline is assigned only when every step above succeeded; after a caught
            // DataSourceException it stays null.
            Pipeline = pipeline;
        }
        catch (DataSourceException ex)
        {
            // The exception is logged as a warning and kept rather than rethrown. Callers learn of
            // the failure through DataSourceException and IsInError.
            logger.Warning(ex, "An error occurred whilst creating the Dimension Financial Tag pipeline");

            DataSourceException = ex;
        }
    }

    /// <summary>
    /// Builds a two-hop lookup from two relationship references. The first is the tag-to-category
    /// state passed in; the second is the category pipeline's own relationship state to the
    /// dimension attribute pipeline. The result column is the dimension attribute NAME, shown as
    /// DIMENSIONATTRIBUTENAME. The same Single rules apply: the category pipeline needs exactly one
    /// relationship resolving to the dimension attribute pipeline.
    /// </summary>
    private ILookupSettings CreateCategoryLookup(ICubeRelationshipState categoryRelationship, IPipeline categoryPipeline)
    {
        var dimensionAttributePipeline = FindPipeline(DynamicsAxDimensionAttributeTable.TableId);

        var dimensionAttributeRelationship = categoryPipeline.CubeRelationships.Single(r => r.ResolvePrimaryKey()?.Equals(dimensionAttributePipeline) ?? false);

        var dimensionAttributeState = categoryPipeline.State.CubeRelationshipsState.CubeRelationshipStates.Single(r => r.Id == dimensionAttributeRelationship.Id);

        var dimensionAttributeNameColumn = pipelineColumnSearch.GetColumn(dimensionAttributePipeline, "NAME");

        return lookupSettingsFactory.Create([new RelationshipReferenceState(categoryRelationship), new RelationshipReferenceState(dimensionAttributeState)], dimensionAttributeNameColumn, new DisplayName("DIMENSIONATTRIBUTENAME"));
    }

    /// <summary>
    /// Builds a relationship from the tag pipeline to the attribute value pipeline from two
    /// equality clauses held in one clause group. For example, a tag row with RECID 5001 and
    /// DIMENSIONATTRIBUTENAME "Department" pairs with an attribute value row whose ENTITYINSTANCE
    /// is 5001 and whose DIMENSIONATTRIBUTENAME is "Department".
    /// </summary>
    private IFlexibleRelationshipState CreateAttributeValueRelationship(IPipeline pipeline)
    {
        var attributeValuePipeline = FindPipeline(DynamicsAxDimensionAttributeValueTable.TableId);

        // The primary-key side points at the attribute value pipeline's column, and the
        // foreign-key side is a local column of the tag pipeline.
        var clause1 = new RelationshipClauseState(Guid.NewGuid())
        {
            PrimaryKeyExpressionState = new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(
                new ColumnReferenceState(pipelineColumnSearch.GetColumn(attributeValuePipeline, "ENTITYINSTANCE"))),
            ForeignKeyExpression = new FlexibleRelationshipForeignKeyColumnClauseExpression(
                new LocalColumnReference(
                    pipelineColumnSearch.GetColumn(pipeline, "RECID"))),
            Operator = OperatorType.Equal
        };

        var clause2 = new RelationshipClauseState(Guid.NewGuid())
        {
            PrimaryKeyExpressionState = new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(
                new ColumnReferenceState(pipelineColumnSearch.GetColumn(attributeValuePipeline, "DIMENSIONATTRIBUTENAME"))),
            ForeignKeyExpression = new FlexibleRelationshipForeignKeyColumnClauseExpression(
                new LocalColumnReference(
                    pipelineColumnSearch.GetColumn(pipeline, "DIMENSIONATTRIBUTENAME"))),
            Operator = OperatorType.Equal
        };

        var expressionState = new ClauseGroupState<IRelationshipClauseState>(Guid.NewGuid(),
                                                                             [clause1, clause2]);

        // The attribute value table name is used for both localizable names. The target pipeline
        // is referenced through the reference state factory.
        return new FlexibleRelationshipState(RelationshipId.CreateNew(),
                                             new LocalizableString(DynamicsAxDimensionAttributeValueTable.TableName),
                                             new LocalizableString(DynamicsAxDimensionAttributeValueTable.TableName),
                                             pipelineReferenceStateFactory.CreateReferenceState(attributeValuePipeline),
                                             expressionState,
                                             RelationshipOrigin.FromDataSource,
                                             1d);
    }

    /// <summary>
    /// Searches only pipelines for this job's data source. First throws InvalidOperationException
    /// when none exists; when several exist, the first one returned is used.
    /// </summary>
    private IPipeline FindPipeline(VirtualTableId tableId)
    {
        var pipeline = modelPipelineSearch.FindExistingPipelines(dataSource, tableId).First();

        return pipeline;
    }

    public VirtualTableId TableId => DynamicsAxDimensionFinancialTagTable.TableId;

    public IPipeline? Pipeline { get; private set; }

    public DataSourceException? DataSourceException { get; private set; }

    /// <summary>
    /// Only a stored DataSourceException counts as an error here; any other exception propagates
    /// out of PerformActionAsync instead.
    /// </summary>
    protected override bool IsInError => DataSourceException is not null;
}
