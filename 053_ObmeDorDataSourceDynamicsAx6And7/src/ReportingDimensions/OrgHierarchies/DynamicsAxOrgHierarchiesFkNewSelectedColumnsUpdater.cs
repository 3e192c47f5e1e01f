/*
 * Decides whether a pipeline candidate should be linked to org hierarchy pipelines, and adds those
 * links when it should. Both public entry points first fetch the selected org hierarchies from the
 * provider. The check passes when at least one hierarchy yields a non-null FK column in the
 * candidate's pipeline whose Id the candidate includes. Linking runs the same check on a
 * materialized list. If it passes, linking goes through each hierarchy: it resolves the
 * hierarchy's own pipeline by code, finds that pipeline's "Key" column and the FK column, and
 * imports a relationship from FK to Key. A hierarchy missing any of these is skipped without
 * error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Async;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public class DynamicsAxOrgHierarchiesFkNewSelectedColumnsUpdater
    {
        private readonly IDynamicsAxOrgHierarchyPipelineResolver m_orgHierarchyPipelineResolver;
        private readonly IPipelineColumnSearch m_pipelineColumnSearch;
        private readonly IRelationshipImporter m_relationshipImporter;
        private readonly IDynamicsAxOrgHierarchyFkColumnProviderFactory m_orgHierarchyFkColumnProviderFactory;
        private readonly IPipelineReferenceStateFactory m_pipelineReferenceStateFactory;

        public DynamicsAxOrgHierarchiesFkNewSelectedColumnsUpdater(
            IDynamicsAxOrgHierarchyPipelineResolver orgHierarchyPipelineResolver,
            IPipelineColumnSearch pipelineColumnSearch,
            IRelationshipImporter relationshipImporter,
            IDynamicsAxOrgHierarchyFkColumnProviderFactory orgHierarchyFkColumnProviderFactory,
            IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            m_orgHierarchyPipelineResolver = orgHierarchyPipelineResolver;
            m_pipelineColumnSearch = pipelineColumnSearch;
            m_relationshipImporter = relationshipImporter;
            m_orgHierarchyFkColumnProviderFactory = orgHierarchyFkColumnProviderFactory;
            m_pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        }

        /// <summary>
        /// Fetches the selected hierarchies and passes the sequence on as returned, without copying
        /// it into a list first.
        /// </summary>
        public async Task<bool> ShouldUpdatePipeline<TDimension>(
            IDataSourcePipelineUpdaterCandidate candidate,
            IConfiguredDataSource dataSource,
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
            IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies,
            CancellationToken cancellationToken)
            where TDimension : IDynamicsAxDimension
        {
            var orgHierarchies = await selectedOrgHierarchies.GetSelectedOrgHierarchies(dataSource, cancellationToken).ConfigureAwait(false);
            return await ShouldUpdatePipeline(candidate, dataSource, orgHierarchies, selectedDimensions, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Overload that takes hierarchies already fetched, so LinkToOrgHierarchies can run the
        /// check on the list it also uses for linking.
        /// </summary>
        private Task<bool> ShouldUpdatePipeline<TDimension>(
            IDataSourcePipelineUpdaterCandidate candidate,
            IConfiguredDataSource dataSource,
            IEnumerable<DynamicsAxOrgHierarchy> orgHierarchies,
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
            CancellationToken cancellationToken)
            where TDimension : IDynamicsAxDimension
        {
            return PipelineHasAnyOrgHierarchyFkColumns(candidate, dataSource, orgHierarchies, selectedDimensions, cancellationToken);
        }

        private async Task<bool> PipelineHasAnyOrgHierarchyFkColumns<TDimension>(
            IDataSourcePipelineUpdaterCandidate candidate,
            IConfiguredDataSource dataSource,
            IEnumerable<DynamicsAxOrgHierarchy> orgHierarchies,
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
            CancellationToken cancellationToken)
            where TDimension : IDynamicsAxDimension
        {
            // Each hierarchy is mapped to its FK column, and a column counts only when it is
            // non-null and the candidate includes its Id. For example, if the first of two
            // hierarchies has no FK column and the second has one the candidate includes, the
            // result is true. Every GetFkColumn call builds a fresh column provider.
            return await orgHierarchies
                .SelectAsync((h, ct) => GetFkColumn(candidate.Pipeline, dataSource, h, selectedDimensions, ct))
                .AnyAsync(column => column != null && candidate.IncludesColumn(column.Id), cancellationToken)
                .ConfigureAwait(false);
        }

        public async Task<IDataSourcePipelineUpdaterCandidate> LinkToOrgHierarchies<TDimension>(
            IDataSourcePipelineUpdaterCandidate candidate,
            IConfiguredDataSource dataSource,
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
            IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies,
            CancellationToken cancellationToken)
            where TDimension : IDynamicsAxDimension
        {
            // The fetch, the check and the linking all sit inside the try, so a failure in any of
            // them goes through the filter below.
            try
            {
                // ToList makes the provider's result enumerate once, and both the check and the
                // linking loop see the same hierarchies.
                var orgHierarchies = (await selectedOrgHierarchies.GetSelectedOrgHierarchies(dataSource, cancellationToken).ConfigureAwait(false)).ToList();
                if (await ShouldUpdatePipeline(candidate, dataSource, orgHierarchies, selectedDimensions, cancellationToken).ConfigureAwait(false))
                {
                    await AddOrgHierarchyRelationships(candidate.Pipeline, dataSource, orgHierarchies, selectedDimensions, cancellationToken).ConfigureAwait(false);
                }
            }
            catch (Exception ex) when (!ex.AlwaysThrow())
            {
                throw new OrgHierarchyUpdateException(ex);
            }
            // The same candidate instance is returned whether or not relationships were added; any
            // relationships go into candidate.Pipeline.
            return candidate;
        }

        private async Task AddOrgHierarchyRelationships<TDimension>(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            IEnumerable<DynamicsAxOrgHierarchy> orgHierarchies,
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
            CancellationToken cancellationToken)
            where TDimension : IDynamicsAxDimension
        {
            // Hierarchies are processed one after another, each awaited before the next starts, so
            // imports happen in list order.
            foreach (var dimension in orgHierarchies)
            {
                await AddOrgHierarchyRelationship(
                    pipeline,
                    dataSource,
                    dimension,
                    selectedDimensions,
                    cancellationToken).ConfigureAwait(false);
            }
        }

        private async Task AddOrgHierarchyRelationship<TDimension>(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            DynamicsAxOrgHierarchy orgHierarchy,
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
            CancellationToken cancellationToken)
            where TDimension : IDynamicsAxDimension
        {
            // The hierarchy code is cast to long for the lookup. A null result means no pipeline
            // exists for this hierarchy in the data source.
            var orgHierarchyPipeline = m_orgHierarchyPipelineResolver.FindPipeline((long)orgHierarchy.Code, dataSource);
            if (orgHierarchyPipeline == null)
            {
                // A missing hierarchy pipeline only skips this hierarchy; the caller's loop
                // continues with the rest.
                return;
            }

            await CreateRelationship(pipeline, dataSource, orgHierarchyPipeline, orgHierarchy, selectedDimensions, cancellationToken).ConfigureAwait(false);
        }

        private async Task CreateRelationship<TDimension>(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            IPipeline orgHierarchyPipeline,
            DynamicsAxOrgHierarchy orgHierarchy,
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
            CancellationToken cancellationToken)
            where TDimension : IDynamicsAxDimension
        {
            // The remote side of the relationship is the column named "Key" in the hierarchy's
            // pipeline. It is looked up before the FK column, so the asynchronous FK lookup is
            // skipped when there is no key.
            var pkColumn = m_pipelineColumnSearch.GetColumn(orgHierarchyPipeline, "Key");
            if (pkColumn == null)
            {
                return;
            }

            // The FK column is searched in the candidate's pipeline, not the hierarchy pipeline. A
            // null result skips this hierarchy.
            var fkColumn = await GetFkColumn(pipeline, dataSource, orgHierarchy, selectedDimensions, cancellationToken).ConfigureAwait(false);
            if (fkColumn == null)
            {
                return;
            }

            // Exactly one column mapping is imported per hierarchy, tied to a reference state for
            // the hierarchy pipeline. The third state argument is passed as null.
            var reference = CreateCubeRelationshipMapping(fkColumn, pkColumn);
            m_relationshipImporter.Import(pipeline, new CubeRelationshipState(
                m_pipelineReferenceStateFactory.CreateReferenceState(orgHierarchyPipeline),
                reference.ToEnumerable(),
                null));
        }

        private async ValueTask<IColumn> GetFkColumn<TDimension>(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            DynamicsAxOrgHierarchy orgHierarchy,
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
            CancellationToken cancellationToken)
            where TDimension : IDynamicsAxDimension
        {
            // The provider is created from the data source and the selected dimensions on every
            // call rather than cached in a field.
            var fkColumnProvider = m_orgHierarchyFkColumnProviderFactory.Create(dataSource, selectedDimensions);
            return await fkColumnProvider.GetFkColumn(pipeline, orgHierarchy, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The FK column becomes the local reference (this pipeline) and the key column becomes the
        /// remote reference (the hierarchy pipeline).
        /// </summary>
        private static RelationshipMapping CreateCubeRelationshipMapping(IColumn fkColumn, IColumn pkColumn)
        {
            return new RelationshipMapping(
                new LocalColumnReference(fkColumn),
                new RemoteColumnReference(pkColumn));
        }
    }
}
