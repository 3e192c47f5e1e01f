/*
 * Builds the pipeline for one financial dimension and adds it to the model, taking one of two
 * routes depending on where the dimension's data lives. A dimension backed by the shared financial
 * tag table gets a pipeline derived from the existing tag pipeline. That pipeline is related to
 * the attribute directory category and filtered to the dimension's name. Any other dimension gets
 * a new source pipeline over a per-dimension view table. Both routes link the new pipeline to the
 * existing dimension attribute value pipeline through the same two-clause relationship, so those
 * lookup pipelines must already be in the model for the data source.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api;
using VirtualTables = Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart;
using ObmeDor.ModelUpdating;
using Pelvazo.Text;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsAxFinancialDimensionPipelineFactory : IDynamicsAxFinancialDimensionPipelineFactory
    {
        private readonly IModel _model;
        private readonly IOldPipelineFactory _pipelineFactory;
        private readonly ILookupSettingsFactory _lookupSettingsFactory;
        private readonly IPipelineColumnSearch _pipelineColumnSearch;
        private readonly IRelationshipImporter _relationshipImporter;
        private readonly IModelPipelineSearch _modelPipelineSearch;
        private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;
        private readonly IFromPipelinePipelineFactory _fromPipelineFactory;
        private readonly IFromPipelinePipelineConfigurator _fromPipelineConfigurator;

        public DynamicsAxFinancialDimensionPipelineFactory(
            IModel model,
            IOldPipelineFactory pipelineFactory,
            ILookupSettingsFactory lookupSettingsFactory,
            IPipelineColumnSearch pipelineColumnSearch,
            IRelationshipImporter relationshipImporter,
            IModelPipelineSearch modelPipelineSearch,
            IPipelineReferenceStateFactory pipelineReferenceStateFactory,
            IFromPipelinePipelineFactory fromPipelineFactory,
            IFromPipelinePipelineConfigurator fromPipelineConfigurator)
        {
            _model = model;
            _pipelineFactory = pipelineFactory;
            _lookupSettingsFactory = lookupSettingsFactory;
            _pipelineColumnSearch = pipelineColumnSearch;
            _relationshipImporter = relationshipImporter;
            _modelPipelineSearch = modelPipelineSearch;
            _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
            _fromPipelineFactory = fromPipelineFactory;
            _fromPipelineConfigurator = fromPipelineConfigurator;
        }

        /// <summary>
        /// Chooses the route with IsFromFinancialTag. The tag route runs synchronously, so only the
        /// view route is awaited and uses the cancellation token.
        /// </summary>
        public async Task<IPipeline> CreateDimensionPipeline(IDynamicsAxDimension dimension, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            return dimension.IsFromFinancialTag() ? 
                CreateDimensionPipelineFromTag(dimension, dataSource) :
                await CreateDimensionPipelineFromView(dimension, dataSource, cancellationToken).ConfigureAwait(false);
        }

        private async Task<IPipeline> CreateDimensionPipelineFromView(IDynamicsAxDimension dimension, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            // The view table id is derived from dimension.Name. ShouldRefreshDataSourceSchemaJudge
            // looks for this same id in the data source's source tables.
            var pipeline = await _pipelineFactory.CreateSourcePipeline(
                _model,
                dataSource,
                VirtualTables.DynamicsAxDimensionFromViewDimensionTable.TableId(dimension.Name),
                cancellationToken).ConfigureAwait(false);

            _model.AddPipeline(pipeline);

            // Materialization is forced to Table. The description is the localized
            // financial-dimension text with the dimension name put in its placeholder.
            pipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);
            pipeline.Description.SetDefaultCultureValue(string.Format(DynamicsAxSmartText.FinancialDimensions_Description, dimension.Name));

            await _pipelineFactory.ConfigurePipeline(
                pipeline,
                true,
                true,
                cancellationToken).ConfigureAwait(false);

            // The relationship state returned by the importer is the one the lookup below resolves
            // through.
            var revertedCompositeRelationshipState = ConfigureDimensionAttributeValueRelationship(pipeline, dimension.Name, dataSource);

            var dimAttributeValuePipeline = FindPipeline(VirtualTables.DynamicsAxDimensionAttributeValueTable.TableId, dataSource);
            var dimensionAttributeValueRecIdColumn = _pipelineColumnSearch.GetColumn(dimAttributeValuePipeline, "RECID");

            // The lookup brings the attribute value pipeline's RECID column into this pipeline
            // under the display name DIMENSIONATTRIBUTEVALUE.
            var lookupSettings = _lookupSettingsFactory.Create(
                revertedCompositeRelationshipState,
                dimensionAttributeValueRecIdColumn,
                new DisplayName("DIMENSIONATTRIBUTEVALUE"));

            // The lookup goes on the first step, the same step that gets the filter below, so that
            // the filter can refer to the lookup's output column.
            pipeline.State.Steps.First().LookupTransformSettings.AddSettings(lookupSettings);

            // This is a negated IsNull clause on the lookup output. A view row is kept only when a
            // matching attribute value row was found for it.
            pipeline.Steps.First().FilterSettings.RootClauseGroup.AddNode(new Clause
            {
                Column = new LocalColumnReference(lookupSettings.OutputColumnId, lookupSettings.Name.Display, lookupSettings.Name.Database),
                Not = true,
                Operator = OperatorType.IsNull
            });

            return pipeline;
        }

        private IPipeline CreateDimensionPipelineFromTag(IDynamicsAxDimension dimension, IConfiguredDataSource dataSource)
        {
            // No source pipeline is created on this route. The shared financial tag pipeline must
            // already be in the model, and the new pipeline is derived from it and named after the
            // dimension.
            var dimensionFinancialTagsPipeline = FindPipeline(VirtualTables.DynamicsAxDimensionFinancialTagTable.TableId, dataSource);

            var pipeline = _fromPipelineFactory.CreatePipeline(
                new LocalizableString(dimension.Name),
                dimensionFinancialTagsPipeline);

            _model.AddPipeline(pipeline);

            pipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);
            // The description text is the same as on the view route, formatted with FormatWith
            // instead of string.Format.
            pipeline.Description.SetDefaultCultureValue(DynamicsAxSmartText.FinancialDimensions_Description.FormatWith(dimension.Name));

            _fromPipelineConfigurator.ConfigurePipeline(pipeline);

            var attributeDirCategoryPipeline = FindPipeline(VirtualTables.DynamicsAxDimensionAttributeDirCategoryTable.TableId, dataSource);

            // Relates each row's FINANCIALTAGCATEGORY to the RECID of the attribute directory
            // category pipeline, and names the relationship after that category table.
            var fromAttributeDirCategoryRelationshipState = new CubeRelationshipState(
                _pipelineReferenceStateFactory.CreateReferenceState(attributeDirCategoryPipeline),
                new RelationshipMapping(
                        new LocalColumnReference(_pipelineColumnSearch.GetColumn(pipeline, "FINANCIALTAGCATEGORY")),
                        new RemoteColumnReference(_pipelineColumnSearch.GetColumn(attributeDirCategoryPipeline, "RECID"))
                    )
                    .ToEnumerable(),
                new LocalizableString(VirtualTables.DynamicsAxDimensionAttributeDirCategoryTable.TableName));

            _relationshipImporter.Import(pipeline, fromAttributeDirCategoryRelationshipState);

            // The returned relationship state is discarded here, because this route adds no lookup
            // over it.
            ConfigureDimensionAttributeValueRelationship(pipeline, dimension.Name, dataSource);

            // Every tag-backed dimension shares one tag table, so this equality filter narrows the
            // rows to this dimension. For a dimension named Department, the clause becomes
            // DIMENSIONATTRIBUTENAME = Department.
            pipeline.Steps.First().FilterSettings.RootClauseGroup.AddNode(new Clause
            {
                Column = new LocalColumnReference(_pipelineColumnSearch.GetColumn(pipeline, "DIMENSIONATTRIBUTENAME")),
                Operator = OperatorType.Equal,
                ValueExpression = new FilterLiteralClauseExpression(dimension.Name)
            });

            return pipeline;
        }

        /// <summary>
        /// Builds a relationship from the given pipeline to the dimension attribute value pipeline
        /// and imports it. The relationship has two clauses joined by And, so a row matches only
        /// when both hold.
        /// </summary>
        private IRelationshipState ConfigureDimensionAttributeValueRelationship(IPipeline pipeline, string dimensionName, IConfiguredDataSource dataSource)
        {
            var dimAttributeValuePipeline = FindPipeline(VirtualTables.DynamicsAxDimensionAttributeValueTable.TableId, dataSource);

            // The first clause matches the local RECID to the remote ENTITYINSTANCE column.
            var firstComposite = new RelationshipClauseState(Guid.NewGuid())
            {
                ForeignKeyExpression = new FlexibleRelationshipForeignKeyColumnClauseExpression(new LocalColumnReference(_pipelineColumnSearch.GetColumn(pipeline, "RECID"))),
                PrimaryKeyExpressionState = new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(
                    new ColumnReferenceState(_pipelineColumnSearch.GetColumn(dimAttributeValuePipeline, "ENTITYINSTANCE"))),
                    Operator = OperatorType.Equal
            };

            // The second clause compares the literal dimension name with the remote
            // DIMENSIONATTRIBUTENAME, so a match is limited to attribute value rows that carry
            // this dimension's name.
            var secondComposite = new RelationshipClauseState(Guid.NewGuid())
            {
                ForeignKeyExpression = new FlexibleRelationshipForeignKeyLiteralClauseExpression(dimensionName),
                PrimaryKeyExpressionState = new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(
                    new ColumnReferenceState(_pipelineColumnSearch.GetColumn(dimAttributeValuePipeline, "DIMENSIONATTRIBUTENAME"))),
                    Operator = OperatorType.Equal
            };

            // Both localized names are the attribute value table name, and the relationship's
            // origin is marked as coming from the data source.
            var compositeRelationshipState = new FlexibleRelationshipState(
                RelationshipId.CreateNew(),
                new LocalizableString(VirtualTables.DynamicsAxDimensionAttributeValueTable.TableName),
                new LocalizableString(VirtualTables.DynamicsAxDimensionAttributeValueTable.TableName),
                _pipelineReferenceStateFactory.CreateReferenceState(dimAttributeValuePipeline),
                new ClauseGroupState<IRelationshipClauseState>(Guid.NewGuid(), new[] { firstComposite, secondComposite }, LogicalOperator.And),
                RelationshipOrigin.FromDataSource,
                1);

            // Returns the state produced by the importer, not the locally built one. The view
            // route builds its lookup over this returned state.
            return _relationshipImporter.Import(pipeline, compositeRelationshipState);
        }

        /// <summary>
        /// Takes the first existing pipeline for the table in this data source. An empty result
        /// makes First throw, so the attribute value, tag and category pipelines must exist before
        /// a dimension pipeline can be built.
        /// </summary>
        private IPipeline FindPipeline(VirtualTableId tableId, IConfiguredDataSource dataSource)
        {
            return _modelPipelineSearch.FindExistingPipelines(dataSource, tableId).First();
        }
    }
}
