/*
 * Links a pipeline that carries a Dynamics AX dimension key column to the financial dimension
 * pipelines, first through an existing dimension-attribute pipeline and then through one lookup
 * column per selected dimension. A candidate qualifies when the subclass does not exclude it and
 * it includes DEFAULTDIMENSION or LEDGERDIMENSION. That column is related to RECID of the first
 * existing value-set or value-combination pipeline. For each selected dimension that resolves to a
 * pipeline, a lookup column is added and related to the dimension pipeline's VALUE column, plus a
 * company mapping where one applies. The ids of the new lookup columns come back on a cloned
 * candidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using Pelvazo.Primitives;
using Serilog;
using GarmeFen.Core.Localization;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// Subclasses supply the pipeline exclusion rule and the per-dimension lookup column name;
    /// everything else is shared.
    /// </summary>
    public abstract class DynamicsAx6And7FinancialDimensionsFkNewSelectedColumnsUpdater<TDimension>
                    where TDimension : IDynamicsAxDimension
    {
        /// <summary>
        /// Set once by the constructor and not reassigned in this class.
        /// </summary>
        ILookupSettingsFactory lookupSettingsFactory;
        IRelationshipImporter relationshipImporter;
        IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver;
        IPipelineColumnSearch pipelineColumnSearch;
        IAddLookupUpdater addLookupUpdater;
        IPipelineReferenceStateFactory pipelineReferenceStateFactory;
        IModelPipelineSearch modelPipelineSearch;
        IDynamicsAxCompanyMappingProviderFactory companyMappingProviderFactory;

        protected DynamicsAx6And7FinancialDimensionsFkNewSelectedColumnsUpdater(ILookupSettingsFactory lookupSettingsFactory, IRelationshipImporter relationshipImporter, IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver, IPipelineColumnSearch pipelineColumnSearch, IAddLookupUpdater addLookupUpdater, IPipelineReferenceStateFactory pipelineReferenceStateFactory, IModelPipelineSearch modelPipelineSearch, IDynamicsAxCompanyMappingProviderFactory companyMappingProviderFactory)
        {
            this.lookupSettingsFactory = lookupSettingsFactory;
            this.relationshipImporter = relationshipImporter;
            this.financialDimensionPipelineResolver = financialDimensionPipelineResolver;
            this.pipelineColumnSearch = pipelineColumnSearch;
            this.addLookupUpdater = addLookupUpdater;
            this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
            this.modelPipelineSearch = modelPipelineSearch;
            this.companyMappingProviderFactory = companyMappingProviderFactory;
        }

        /// <summary>
        /// Returns the candidate unchanged when the pipeline does not qualify, when no lookup
        /// pipeline exists, or when a step fails, so a caller can always use the returned value.
        /// </summary>
        public async Task<IDataSourcePipelineUpdaterCandidate> LinkToFinancialDimensions(IDataSourcePipelineUpdaterCandidate candidate, IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions, CancellationToken cancellationToken)
        {
            try
            {
                if (!ShouldUpdatePipeline(candidate, dataSource)) return candidate;

                return await AddDimensions(candidate, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (!ex.AlwaysThrow())
            {
                Log.Logger.Warning(ex, "Failed to relate {PipelineName} to the Dynamics AX Financial Dimensions pipelines", candidate.Pipeline.Name.Display);
            }

            return candidate;
        }

        protected abstract bool ShouldExcludePipeline(IPipeline pipeline, IConfiguredDataSource dataSource);

        /// <summary>
        /// Public so the pipeline-based wrapper can ask the same question; the subclass exclusion
        /// is checked before any column search.
        /// </summary>
        public bool ShouldUpdatePipeline(IDataSourcePipelineUpdaterCandidate candidate, IConfiguredDataSource dataSource)
        {
            if (ShouldExcludePipeline(candidate.Pipeline, dataSource))
                return false;

            return HasDefaultDimension(candidate) || HasLedgerDimension(candidate);
        }

        /// <summary>
        /// True only when the pipeline has the column and the candidate includes it; a column the
        /// pipeline has but the candidate leaves out does not count.
        /// </summary>
        bool HasDefaultDimension(IDataSourcePipelineUpdaterCandidate candidate)
        {
            var column = pipelineColumnSearch.GetColumn(candidate.Pipeline, "DEFAULTDIMENSION");
            return column != null && candidate.IncludesColumn(column.Id);
        }

        bool HasLedgerDimension(IDataSourcePipelineUpdaterCandidate candidate)
        {
            var column = pipelineColumnSearch.GetColumn(candidate.Pipeline, "LEDGERDIMENSION");
            return column != null && candidate.IncludesColumn(column.Id);
        }

        /// <summary>
        /// DEFAULTDIMENSION wins: when a candidate includes both DEFAULTDIMENSION and
        /// LEDGERDIMENSION, only the value-set path runs and LEDGERDIMENSION is not linked.
        /// </summary>
        async Task<IDataSourcePipelineUpdaterCandidate> AddDimensions(IDataSourcePipelineUpdaterCandidate candidate, IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions, CancellationToken cancellationToken)
        {
            if (HasDefaultDimension(candidate))
                return await AddFromDimensionAttributeValueSet(candidate, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);

            if (HasLedgerDimension(candidate))
                return await AddFromDimensionAttributeValueCombination(candidate, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);

            return candidate;
        }

        /// <summary>
        /// Uses the first pipeline found for the value-set table; with none, nothing is imported
        /// and the candidate is returned as is.
        /// </summary>
        async Task<IDataSourcePipelineUpdaterCandidate> AddFromDimensionAttributeValueSet(IDataSourcePipelineUpdaterCandidate candidate, IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions, CancellationToken cancellationToken)
        {
            var dimensionLookupPipeline = this.modelPipelineSearch.FindExistingPipelines(dataSource, DynamicsAxDimensionAttributeValueSetTable.TableId).FirstOrDefault();
            if (dimensionLookupPipeline == null) return candidate;

            var columnOnWhichToLinkToDimensions = this.pipelineColumnSearch.GetColumn(candidate.Pipeline, "DEFAULTDIMENSION");
            // Relates the candidate's DEFAULTDIMENSION (local) to RECID (remote) of the lookup
            // pipeline; the imported relationship is what every per-dimension lookup below reads
            // through.
            var providerRelationship = relationshipImporter.Import(candidate.Pipeline, new CubeRelationshipState(pipelineReferenceStateFactory.CreateReferenceState(dimensionLookupPipeline), new RelationshipMapping(new LocalColumnReference(columnOnWhichToLinkToDimensions), new RemoteColumnReference(this.pipelineColumnSearch.GetColumn(dimensionLookupPipeline, "RECID"))).ToEnumerable(), null));
            return await LinkToDimensions(candidate, dataSource, selectedDimensions, dimensionLookupPipeline, providerRelationship, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Same as the value-set path, but keyed on LEDGERDIMENSION and the value-combination
        /// table.
        /// </summary>
        async Task<IDataSourcePipelineUpdaterCandidate> AddFromDimensionAttributeValueCombination(IDataSourcePipelineUpdaterCandidate candidate, IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions, CancellationToken cancellationToken)
        {
            var dimensionLookupPipeline = this.modelPipelineSearch.FindExistingPipelines(dataSource, DynamicsAxDimensionAttributeValueCombinationTable.TableId).FirstOrDefault();
            if (dimensionLookupPipeline == null) return candidate;

            var columnOnWhichToLinkToDimensions = this.pipelineColumnSearch.GetColumn(candidate.Pipeline, "LEDGERDIMENSION");
            var providerRelationship = relationshipImporter.Import(candidate.Pipeline, new CubeRelationshipState(pipelineReferenceStateFactory.CreateReferenceState(dimensionLookupPipeline), new RelationshipMapping(new LocalColumnReference(columnOnWhichToLinkToDimensions), new RemoteColumnReference(this.pipelineColumnSearch.GetColumn(dimensionLookupPipeline, "RECID"))).ToEnumerable(), null));
            return await LinkToDimensions(candidate, dataSource, selectedDimensions, dimensionLookupPipeline, providerRelationship, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Dimensions are processed one at a time in the order the provider returns them;
        /// CloneAndAdd is called even when no column was added.
        /// </summary>
        async Task<IDataSourcePipelineUpdaterCandidate> LinkToDimensions(IDataSourcePipelineUpdaterCandidate candidate, IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions, IPipeline dimensionLookupPipeline, IRelationshipState dimensionLookupRelationship, CancellationToken cancellationToken)
        {
            var newColumns = new List<ColumnId>();

            var dimensions = await selectedDimensions.GetSelectedDimensions(dataSource, cancellationToken).ConfigureAwait(false);

            foreach (var dimension in dimensions)
            {
                var newColumn = await LinkToDimension(candidate.Pipeline, dataSource, dimension, dimensionLookupPipeline, dimensionLookupRelationship, cancellationToken).ConfigureAwait(false);
                // A null id means no new lookup column came from this dimension, so it is not
                // added to the candidate.
                if ((TypedString)newColumn != null)
                    newColumns.Add(newColumn);
            }

            return candidate.CloneAndAdd(newColumns);
        }

        /// <summary>
        /// Returns null before touching the pipeline when the resolver finds no pipeline for the
        /// dimension.
        /// </summary>
        async Task<ColumnId> LinkToDimension(IPipeline pipeline, IConfiguredDataSource dataSource, TDimension dimension, IPipeline dimensionLookupPipeline, IRelationshipState dimensionLookupRelationship, CancellationToken cancellationToken)
        {
            var dimensionPipeline = financialDimensionPipelineResolver.FindPipeline(dataSource, dimension);
            if (dimensionPipeline is null)
                return null;

            // Runs before GetDimensionFkColumnReference, which searches for the same lookup by the
            // same column name; if the lookup already existed, no id is returned but the
            // relationship below is still built from it.
            var newColumn = CreateDimensionColumnIfNotPresent(pipeline, dimension, dimensionLookupPipeline, dimensionLookupRelationship);

            var fkColumnReference = GetDimensionFkColumnReference(pipeline, dimension, dimensionLookupPipeline);
            var pkColumnReference = GetDimensionPkColumnReference(dimensionPipeline);
            // Without the VALUE column or the lookup, no relationship is created, yet a newly
            // added column id is still returned.
            if (pkColumnReference != null && fkColumnReference != null)
            {
                var mapping = new RelationshipMapping(fkColumnReference, pkColumnReference);
                await CreateDimensionRelationship(pipeline, dataSource, dimensionPipeline, mapping, cancellationToken).ConfigureAwait(false);
            }

            return newColumn;
        }

        /// <summary>
        /// Key column looked up on every dimension pipeline to act as the remote end of the
        /// dimension relationship.
        /// </summary>
        static string DimensionKeyColumnName => "VALUE";

        /// <summary>
        /// Requires the pipeline to have at least one step, since First() throws on an empty
        /// sequence; the lookup is added to that first step.
        /// </summary>
        ColumnId CreateDimensionColumnIfNotPresent(IPipeline pipeline, TDimension dimension, IPipeline dimensionLookupPipeline, IRelationshipState providerRelationship)
        {
            var stepToUse = pipeline.Steps.First();

            var sourceColumnName = DimensionLookupColumnName(dimension);
            var existingColumn = pipelineColumnSearch.GetLookup(pipeline, dimensionLookupPipeline, sourceColumnName);

            // Null is returned both when the lookup already exists and when the lookup pipeline
            // lacks the column, so an existing lookup is never duplicated.
            if (existingColumn == null)
            {
                var columnToLookup = pipelineColumnSearch.GetColumn(dimensionLookupPipeline, sourceColumnName);
                if (columnToLookup != null)
                {
                    // For a dimension named CostCenter the new column is displayed as "Dimension
                    // CostCenter".
                    var settings = lookupSettingsFactory.Create(providerRelationship, columnToLookup, new DisplayName("Dimension " + dimension.Name));
                    addLookupUpdater.AddLookup(pipeline, stepToUse.Id, settings);

                    return settings.OutputColumnId;
                }
            }

            return null;
        }

        /// <summary>
        /// The same name is used to add the lookup and later to find it again, so it must map each
        /// dimension to one fixed column of the lookup pipeline.
        /// </summary>
        protected abstract string DimensionLookupColumnName(TDimension dimension);

        /// <summary>
        /// Builds a new relationship with a fresh id from the lookup column to the dimension
        /// pipeline's VALUE, and adds a company column pair when the dimension pipeline has a
        /// company key.
        /// </summary>
        async Task CreateDimensionRelationship(IPipeline pipeline, IConfiguredDataSource dataSource, IPipeline dimensionPipeline, ICubeRelationshipMapping dimensionColumnMapping, CancellationToken cancellationToken)
        {
            var cubeRelationship = new CubeRelationshipState(RelationshipId.CreateNew(), pipelineReferenceStateFactory.CreateReferenceState(dimensionPipeline));
            cubeRelationship.AddMapping(dimensionColumnMapping);

            var dataAreaIdProvider = companyMappingProviderFactory.Create(dataSource);

            var pkDataAreaIdColumn = dataAreaIdProvider.GetPrimaryKeyInCompanyMapping(dimensionPipeline);
            if (pkDataAreaIdColumn != null)
            {
                var fkDataAreaIdColumn = await dataAreaIdProvider.GetForeignKeyInCompanyMapping(pipeline, dimensionPipeline, cancellationToken).ConfigureAwait(false);
                // If the dimension pipeline has a company key but the candidate pipeline has no
                // matching column, the whole relationship is dropped rather than imported without
                // the company pair.
                if (fkDataAreaIdColumn == null)
                    return;
                cubeRelationship.AddMapping(new RelationshipMapping(new LocalColumnReference(fkDataAreaIdColumn), new RemoteColumnReference(pkDataAreaIdColumn)));
            }

            // When the dimension pipeline has no company key, the relationship is imported with
            // the value mapping alone.
            relationshipImporter.Import(pipeline, cubeRelationship);
        }

        /// <summary>
        /// Null when the dimension pipeline has no VALUE column.
        /// </summary>
        IRemoteColumnReference GetDimensionPkColumnReference(IPipeline dimensionPipeline)
        {
            var column = pipelineColumnSearch.GetColumn(dimensionPipeline, DimensionKeyColumnName);
            if (column == null)
                return null;
            return new RemoteColumnReference(column);
        }

        /// <summary>
        /// The local reference is built from the lookup's output column id and its display and
        /// database names; null when the lookup is absent.
        /// </summary>
        ILocalColumnReference GetDimensionFkColumnReference(IPipeline pipeline, TDimension dimension, IPipeline dimensionLookupPipeline)
        {
            var column = pipelineColumnSearch.GetLookup(pipeline, dimensionLookupPipeline, DimensionLookupColumnName(dimension));
            if (column == null)
                return null;
            return new LocalColumnReference(column.OutputColumnId, column.Name.Display, column.Name.Database);
        }
    }
}
