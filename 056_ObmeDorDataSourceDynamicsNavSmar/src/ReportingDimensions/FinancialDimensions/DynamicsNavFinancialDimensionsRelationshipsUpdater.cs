/*
 * Links a data-source pipeline to financial dimension tables through lookups and relationships.
 * LinkToDimensions takes the first model pipeline built from the mapping's dimension table and,
 * for a puller, adds the dimension set column to its loader. It then builds one equality clause
 * per key column of that lookup pipeline, choosing the foreign-key side by whether the mapping is
 * individual, SharedNav6 or Nav7. If at least one clause results, each selected dimension gets a
 * lookup column, reused if already present, fed by a flexible relationship over those clauses.
 * That column, plus company where both sides have it, is then tied by a cube relationship to the
 * dimension's own pipeline.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.DimensionLookupPipeline;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using Pelvazo.Primitives;
using Pelvazo.Text;
using Pelvazo.Threading.Tasks;
using Pelvazo.Utilities;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsNavFinancialDimensionsRelationshipsUpdater
    {
        public DynamicsNavFinancialDimensionsRelationshipsUpdater(
            IReadOnlyModel model,
            IRelationshipImporter relationshipImporter,
            ILookupSettingsFactory lookupSettingsFactory,
            IPipelineColumnSearch pipelineColumnSearch,
            IAddLookupUpdater addLookupUpdater,
            IDynamicsNavFinancialDimensionPipelineResolver dimensionPipelineResolver,
            IDynamicsNavDimensionColumnNameResolver dimensionColumnNameResolver,
            IDynamicsNavDimensionLookupPipelineKeysProvider dimensionLookupPipelineKeysProvider,
            IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge,
            IChangeColumnSelectionUpdater changeColumnSelectionUpdater,
            IPipelineReferenceStateFactory pipelineReferenceStateFactory,
            ISharedNav6DimensionsColumnProvider sharedNav6DimensionsColumnProvider,
            IModelPipelineSearch modelPipelineSearch)
        {
            _model = model;
            _relationshipImporter = relationshipImporter;
            _lookupSettingsFactory = lookupSettingsFactory;
            _pipelineColumnSearch = pipelineColumnSearch;
            _addLookupUpdater = addLookupUpdater;
            _dimensionPipelineResolver = dimensionPipelineResolver;
            _dimensionColumnNameResolver = dimensionColumnNameResolver;
            _dimensionLookupPipelineKeysProvider = dimensionLookupPipelineKeysProvider;
            _pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
            _changeColumnSelectionUpdater = changeColumnSelectionUpdater;
            _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
            _sharedNav6DimensionsColumnProvider = sharedNav6DimensionsColumnProvider;
            _modelPipelineSearch = modelPipelineSearch;
        }

        private readonly IReadOnlyModel _model;
        private readonly IRelationshipImporter _relationshipImporter;
        private readonly ILookupSettingsFactory _lookupSettingsFactory;
        private readonly IPipelineColumnSearch _pipelineColumnSearch;
        private readonly IAddLookupUpdater _addLookupUpdater;
        private readonly IDynamicsNavFinancialDimensionPipelineResolver _dimensionPipelineResolver;
        private readonly IDynamicsNavDimensionColumnNameResolver _dimensionColumnNameResolver;
        private readonly IDynamicsNavDimensionLookupPipelineKeysProvider _dimensionLookupPipelineKeysProvider;
        private readonly IPipelineCreatedFromTableJudge _pipelineCreatedFromTableJudge;
        private readonly IChangeColumnSelectionUpdater _changeColumnSelectionUpdater;
        private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;
        private readonly ISharedNav6DimensionsColumnProvider _sharedNav6DimensionsColumnProvider;
        private readonly IModelPipelineSearch _modelPipelineSearch;

        public async Task LinkToDimensions(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            IDynamicsNavAppliedDimensionsProvider selectedDimensions,
            IDimensionTableMapping mapping,
            CancellationToken cancellationToken)
        {
            try
            {
                // First() throws when the data source has no pipeline for the dimension table, so
                // one must exist before linking; when several exist only the first is used.
                var lookupPipeline = _modelPipelineSearch.FindExistingPipelines(dataSource, mapping.DimensionTable).First();
                // Only the puller case of Switch acts: it re-selects the loader's columns with the
                // dimension set id appended so that column is loaded; the other five pipeline
                // kinds are left unchanged.
                pipeline.Switch(
                    puller => _changeColumnSelectionUpdater.UpdateColumnSelection(
                        puller.Loader.ColumnSelection.ColumnIds.Append(
                            new ColumnId(DynamicsNavSchema.DimensionColumns.DimensionSetId)).ToArray(),
                        puller),
                    _ => { },
                    _ => { },
                    _ => { },
                    _ => { },
                    _ => { });

                // One clause task per key column of the lookup pipeline runs concurrently via
                // Task.WhenAll; keys whose mapping clause is null are dropped by NotNull, so the
                // list can be shorter than the key list.
                var clauses = (await Task.WhenAll(_dimensionLookupPipelineKeysProvider.Get(lookupPipeline)
                    .Select(column => CreateLookupRelationshipClause(pipeline, dataSource, column, mapping, cancellationToken))
                    .ToArray()).ConfigureAwait(false)).NotNull().ToList();

                // With no clause there is nothing to join on, so no dimension lookup is created
                // and the selected dimensions are not even fetched.
                if (clauses.Any())
                {
                    foreach (var dim in (await selectedDimensions.GetSelectedDimensions(dataSource, cancellationToken).ConfigureAwait(false)))
                    {
                    // Every selected dimension receives the same clause list and lookup pipeline;
                    // dimensions differ only in which column is looked up.
                    CreateDimensionLookup(pipeline, dataSource, dim, clauses, lookupPipeline);
                    }
                }
            }
#pragma warning disable CS0618
            catch (Exception e) when (e.AlwaysThrow())
#pragma warning restore CS0618
            {
                // The filter calls AlwaysThrow before this body runs and the exception is rethrown
                // with its original stack; CS0618 is suppressed around the filter because
                // AlwaysThrow is marked obsolete.
                throw;
            }
        }

        /// <summary>
        /// Returns null rather than a clause when the mapping yields no foreign-key expression,
        /// which LinkToDimensions then filters out; otherwise the lookup pipeline's key column is
        /// the primary side and the expression the foreign side, compared with Equal.
        /// </summary>
        private async Task<IRelationshipClauseState?> CreateLookupRelationshipClause(IPipeline pipeline, IConfiguredDataSource dataSource, IColumn column, IDimensionTableMapping mapping, CancellationToken cancellationToken)
        {
            var foreignKeyExpression = await GetDimensionMappingClause(pipeline, dataSource, column, mapping, cancellationToken).ConfigureAwait(false);
            if (foreignKeyExpression == null)
            {
                return null;
            }

            return new RelationshipClauseState(Guid.NewGuid())
            {
                PrimaryKeyExpressionState = new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(new ColumnReferenceState(column)),
                ForeignKeyExpression = foreignKeyExpression,
                Operator = OperatorType.Equal
            };
        }

        /// <summary>
        /// Match dispatches on the mapping kind; the individual and Nav7 branches are synchronous
        /// and wrapped with AsTask, while the SharedNav6 branch may query the column provider
        /// asynchronously.
        /// </summary>
        private Task<IFlexibleRelationshipForeignKeyClauseExpression> GetDimensionMappingClause(IPipeline pipeline, IConfiguredDataSource dataSource, IColumn column, IDimensionTableMapping mapping, CancellationToken cancellationToken) =>
            mapping.Match(
                individual => IndividualDimensionMappingClause(pipeline, column).AsTask(),
                nav6 => Nav6DimensionMappingClause(pipeline, dataSource, nav6, column, cancellationToken),
                nav7 => Nav7DimensionMappingClause(pipeline, column).AsTask());

        /// <summary>
        /// Matches the key column to this pipeline's source column by database name; with no match
        /// EmptyClause is used, so the key still yields a clause instead of being dropped.
        /// </summary>
        private IFlexibleRelationshipForeignKeyClauseExpression IndividualDimensionMappingClause(IPipeline pipeline, IColumn column) =>
            ColumnReference(pipeline, column).Safe(CreateColumnClause) ?? EmptyClause;

        private async Task<IFlexibleRelationshipForeignKeyClauseExpression> Nav6DimensionMappingClause(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            SharedNav6DimensionTableMapping mapping,
            IColumn column,
            CancellationToken cancellationToken)
        {
            // The entry table is the first whose TableId this pipeline was created from for the
            // data source; a pipeline built from none of them gets EmptyClause for every key.
            var nav6Table = mapping.EntryTables.FirstOrDefault(m => _pipelineCreatedFromTableJudge.IsCreatedFrom(pipeline, m.TableId, dataSource));
            if (nav6Table == null)
            {
                return EmptyClause;
            }

            // The table-id key is compared with a constant rather than a column: the foreign side
            // is the literal text of the matched entry table's Id.
            if (column.Name.Database == new DatabaseName(DynamicsNavSchema.DimensionColumns.TableId))
            {
                return new FlexibleRelationshipForeignKeyLiteralClauseExpression(nav6Table.Id.Value.ToPlainString());
            }

            var reference = await _sharedNav6DimensionsColumnProvider.GetEntryColumn(nav6Table.TableId, mapping.DimensionTable, pipeline, column, dataSource, cancellationToken)
                .ConfigureAwait(false);
            // No EmptyClause fallback is applied here, so when the provider finds no entry column
            // the null passes through Safe and CreateLookupRelationshipClause drops that key.
            return reference.Safe(CreateColumnClause);
        }

        /// <summary>
        /// Resolved the same way as the individual mapping: by database name, falling back to
        /// EmptyClause.
        /// </summary>
        private IFlexibleRelationshipForeignKeyClauseExpression Nav7DimensionMappingClause(IPipeline pipeline, IColumn column) =>
            ColumnReference(pipeline, column).Safe(CreateColumnClause) ?? EmptyClause;

        private void CreateDimensionLookup(IPipeline pipeline,
            IConfiguredDataSource dataSource,
            IDynamicsNavDimension dimension, 
            IReadOnlyList<IRelationshipClauseState> clauses, 
            IPipeline lookupPipeline)
        {
            var dimensionName = _dimensionColumnNameResolver.GetDatabaseName(dimension).Value;
            // An existing lookup from lookupPipeline for this dimension name is reused, so
            // repeated runs do not add a second lookup column; only when none exists are a lookup
            // and relationship added.
            var hydratedLookupSettings = _pipelineColumnSearch.GetLookup(pipeline, lookupPipeline, dimensionName);

            var lookupColumn = hydratedLookupSettings == null
                ? AddDimensionLookup(pipeline, lookupPipeline, clauses, dimension)
                : pipeline.Schema[hydratedLookupSettings.OutputColumnId];
            if (lookupColumn is null)
                return;

            // Without the dimension's own pipeline the lookup column remains but no cube
            // relationship is made.
            var dimensionPipeline = _dimensionPipelineResolver.FindPipeline(_model, dataSource, dimension);
            if (dimensionPipeline is null)
                return;

            var dimensionCodeColumn = _pipelineColumnSearch.GetColumn(dimensionPipeline, DynamicsNavSchema.DimensionValues.Columns.Code);
            // Company columns are found by the same fixed name in both pipelines, and either may
            // be absent.
            var companyInPipeline = _pipelineColumnSearch.GetColumn(dimensionPipeline, "Pelvazo_Company");
            var companyColumn = _pipelineColumnSearch.GetColumn(pipeline, "Pelvazo_Company");

            // E.g. dimension pipeline with company but this pipeline without: skipped; neither
            // with company: continues with the code mapping only; a missing code column always
            // skips.
            if (!RequiredColumnsExist(dimensionCodeColumn, companyColumn, companyInPipeline))
                return;

            // The cube relationship targets the dimension pipeline and carries one mapping (lookup
            // to code) or two (plus company to company).
            _relationshipImporter.Import(pipeline, new CubeRelationshipState(_pipelineReferenceStateFactory.CreateReferenceState(dimensionPipeline),
                DimensionRelationshipMappings(lookupColumn, dimensionCodeColumn, companyColumn, companyInPipeline), null));
        }

        private IColumn? AddDimensionLookup(IPipeline pipeline, IPipeline targetPipeline, IReadOnlyList<IRelationshipClauseState> clauses, IDynamicsNavDimension dimension)
        {
            var dimensionName = _dimensionColumnNameResolver.GetDatabaseName(dimension).Value;
            // The looked-up column must exist in the lookup pipeline under the dimension's
            // database name; checking it first means no relationship is imported when no lookup
            // could use it.
            var sourceColumn = _pipelineColumnSearch.GetColumn(targetPipeline, dimensionName);
            if (sourceColumn == null)
            {
                return null;
            }

            // Each call imports a new flexible relationship, so each newly added dimension lookup
            // has its own relationship over the shared clauses.
            var relationship = AddLookupRelationship(pipeline, clauses, targetPipeline);

            var lookupSettings = _lookupSettingsFactory.Create(relationship, sourceColumn, sourceColumn.Name);
            // The lookup is anchored at the id of the pipeline's first step.
            _addLookupUpdater.AddLookup(pipeline, pipeline.Steps.First().Id, lookupSettings);
            // The output column is read back from the schema by the settings' OutputColumnId,
            // which resolves only after AddLookup has added it.
            return pipeline.Schema[lookupSettings.OutputColumnId];
        }

        /// <summary>
        /// Builds a relationship with a fresh RelationshipId and clause-group Guid, targeting
        /// lookupPipeline and marked as coming from the data source, and returns the state that
        /// Import gives back.
        /// </summary>
        private IRelationshipState AddLookupRelationship(IPipeline pipeline, IReadOnlyList<IRelationshipClauseState> clauses, IPipeline lookupPipeline) =>
            _relationshipImporter.Import(pipeline, new FlexibleRelationshipState(RelationshipId.CreateNew(), null, null, _pipelineReferenceStateFactory.CreateReferenceState(lookupPipeline),
                new ClauseGroupState<IRelationshipClauseState>(Guid.NewGuid(), clauses),
                RelationshipOrigin.FromDataSource, 1d));

        /// <summary>
        /// Code column is mandatory; this pipeline's company column is needed only when the
        /// dimension pipeline has one. NotNullWhen lets callers use dimensionCodeColumn as non-null
        /// after a true result.
        /// </summary>
        private static bool RequiredColumnsExist([NotNullWhen(returnValue: true)] IColumn? dimensionCodeColumn, IColumn? companyColumn,
            IColumn? dimensionCompanyColumn) =>
            dimensionCodeColumn != null && (dimensionCompanyColumn == null || companyColumn != null);

        /// <summary>
        /// Yields the code mapping always and the company mapping only when both company columns
        /// exist, so the result has one or two entries.
        /// </summary>
        private static IEnumerable<RelationshipMapping> DimensionRelationshipMappings(IColumn lookupColumn, IColumn dimensionCodeColumn, IColumn? companyColumn, IColumn? dimensionCompanyColumn)
        {
            yield return CreateRelationshipMapping(lookupColumn, dimensionCodeColumn);
            if (companyColumn != null && dimensionCompanyColumn != null)
            {
                yield return CreateRelationshipMapping(companyColumn, dimensionCompanyColumn);
            }
        }

        private static RelationshipMapping CreateRelationshipMapping(IColumn localColumn, IColumn remoteColumn)
        {
            return new RelationshipMapping(new LocalColumnReference(localColumn), new RemoteColumnReference(remoteColumn));
        }

        /// <summary>
        /// Looks up this pipeline's source column by the key column's database name and wraps it as
        /// a local reference, or gives null when none is found.
        /// </summary>
        private ILocalColumnReference? ColumnReference(IPipeline pipeline, IColumn column) =>
            _pipelineColumnSearch.GetSourceColumn(pipeline, column.Name.Database.Value).Safe(CreateColumnReference);

        private static ILocalColumnReference CreateColumnReference(IColumn column) => new LocalColumnReference(column);
        private static IFlexibleRelationshipForeignKeyClauseExpression CreateColumnClause(ILocalColumnReference reference) => new FlexibleRelationshipForeignKeyColumnClauseExpression(reference);
        /// <summary>
        /// A column clause over NullLocalColumnReference, created anew on each access; unlike null,
        /// it keeps the key's clause in the list.
        /// </summary>
        private static IFlexibleRelationshipForeignKeyClauseExpression EmptyClause => new FlexibleRelationshipForeignKeyColumnClauseExpression(new NullLocalColumnReference());
    }
}
