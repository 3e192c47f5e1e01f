/*
 * Replaces the company join on a table-loaded pipeline's relationships with a fresh one. This
 * applies to each cube and flexible relationship whose primary-key reference resolves to a company
 * column mapping and which already joins on that mapping's primary-key column.
 * UpdateCompanyMappings first gathers both kinds of usage, flexible then cube, into fully built
 * lists. Only after that does it change any relationship: it removes the matching cube mappings or
 * flexible clauses and asks the company mapping adder to add the company mapping in their place.
 * It then passes the distinct foreign-key column ids and relationship ids it touched to the
 * virtual company step adder. Relationships with no resolvable reference, no company mapping or no
 * existing company join are left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Async;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies
{
    /// <summary>
    /// Keeps no state beyond the five injected collaborators, so each call works only on the
    /// pipeline and data source it is given.
    /// </summary>
    public class DynamicsAxPipelineRelationshipCompanyMappingUpdater
    {
        private readonly IDynamicsAxCompanyMappingProviderFactory companyMappingProviderFactory;
        private readonly ICompanyMappingAdder companyMappingAdder;
        private readonly IVirtualCompanyStepAdder virtualCompanyStepAdder;
        private readonly IPipelineReferenceFactory pipelineReferenceFactory;
        private readonly IRelationshipClauseStateMutator relationshipClauseStateMutator;

        public DynamicsAxPipelineRelationshipCompanyMappingUpdater(
            IDynamicsAxCompanyMappingProviderFactory companyMappingProviderFactory,
            ICompanyMappingAdder companyMappingAdder,
            IVirtualCompanyStepAdder virtualCompanyStepAdder,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IRelationshipClauseStateMutator relationshipClauseStateMutator)
        {
            this.companyMappingProviderFactory = companyMappingProviderFactory;
            this.companyMappingAdder = companyMappingAdder;
            this.virtualCompanyStepAdder = virtualCompanyStepAdder;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
            this.relationshipClauseStateMutator = relationshipClauseStateMutator;
        }

        /// <summary>
        /// Example: if flexible usages have foreign keys A and B and one cube usage has foreign key
        /// A, the step adder receives the column references A and B. If no relationship qualifies,
        /// both sequences are empty and the step adder is still called.
        /// </summary>
        public async Task UpdateCompanyMappings(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var flexibleRelationshipColumnUsages = 
                await GetFlexibleRelationshipColumnUsages(pipeline, dataSource, cancellationToken).ConfigureAwait(false);

            var cubeRelationshipColumnUsages =
                await GetCubeRelationshipColumnUsages(pipeline, dataSource, cancellationToken).ConfigureAwait(false);

            // Cube relationships are updated before flexible ones; both usage lists were built in
            // full above, so the lookups finish before any relationship state changes.
            cubeRelationshipColumnUsages.ForEach(UpdateCubeRelationship);
            flexibleRelationshipColumnUsages.ForEach(UpdateFlexibleRelationship);

            // Both sequences are deferred LINQ queries over the built lists, so they are only
            // enumerated when the step adder reads them. Distinct removes ids shared by several
            // relationships.
            var columnReferences = flexibleRelationshipColumnUsages
                .Select(u => u.ColumnMapping.ForeignKey.Id)
                .Concat(cubeRelationshipColumnUsages.Select(u => u.ColumnMapping.ForeignKey.Id))
                .Distinct();

            var relationshipIds = flexibleRelationshipColumnUsages
                .Select(u => u.Relationship.Id)
                .Concat(cubeRelationshipColumnUsages.Select(u => u.Relationship.Id))
                .Distinct();

            virtualCompanyStepAdder.MoveLookedUpForeignKeyIfNecessary(pipeline, columnReferences, relationshipIds);
        }

        /// <summary>
        /// Each cube relationship maps to null when it has no company mapping or no existing
        /// mapping on the company column, and NotNull drops those nulls from the result.
        /// </summary>
        private async Task<IReadOnlyList<CubeRelationshipColumnUsage>> GetCubeRelationshipColumnUsages(IPipeline pipeline, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            return await pipeline.State.CubeRelationshipsState.CubeRelationshipStates
                .SelectAsync(async (relationship, ct) =>
                {
                    var columnMapping = await GetCompanyMapping(pipeline, dataSource, relationship, ct).ConfigureAwait(false);
                    if (columnMapping == null)
                        return null;

                    var existingCompanyMappings = GetExistingCompanyMappings(relationship, columnMapping);
                    if (existingCompanyMappings.None())
                        return null;

                    return new CubeRelationshipColumnUsage(relationship, columnMapping, existingCompanyMappings);
                })
                .NotNull()
                .ToListAsync(cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Selects the cube mappings whose primary-key column id equals the company mapping's
        /// primary-key id. An empty list marks a relationship that is not yet joined on the company
        /// column.
        /// </summary>
        private static List<ICubeRelationshipMapping> GetExistingCompanyMappings(ICubeRelationshipState relationship, ColumnMapping companyMapping)
        {
            return relationship.Mappings.Where(m => m.PrimaryKey.ColumnId == companyMapping.PrimaryKey.Id).ToList();
        }

        /// <summary>
        /// Every captured mapping is removed by its id before the adder adds the company mapping to
        /// the same relationship.
        /// </summary>
        private void UpdateCubeRelationship(CubeRelationshipColumnUsage columnUsage)
        {
            columnUsage.ExistingCompanyMappings.ForEach(m => columnUsage.Relationship.RemoveMapping(m.Id));

            companyMappingAdder.AddCompanyMapping(columnUsage.Relationship, columnUsage.ColumnMapping);
        }

        /// <summary>
        /// Same filtering as for cube relationships, but the result holds clauses rather than
        /// mappings, and nulls are dropped with an explicit Where.
        /// </summary>
        private async Task<IReadOnlyList<FlexibleRelationshipColumnUsage>> GetFlexibleRelationshipColumnUsages(IPipeline pipeline, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            return await pipeline.State.FlexibleRelationshipsState.FlexibleRelationshipStates
                .SelectAsync(async (relationship, ct) =>
                {
                    var columnMapping = await GetCompanyMapping(pipeline, dataSource, relationship, ct).ConfigureAwait(false);
                    if (columnMapping == null)
                        return null;

                    var existingCompanyClauses = GetExistingCompanyMappings(relationship, columnMapping);
                    if (existingCompanyClauses.None())
                        return null;

                    return new FlexibleRelationshipColumnUsage(relationship, columnMapping, existingCompanyClauses);
                })
                .Where(u => u != null)
                .ToListAsync(cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// A clause counts only when its primary-key expression is not null and is a column
        /// expression on the company primary-key column. Literal and parameter expressions never
        /// match.
        /// </summary>
        private static IReadOnlyList<IRelationshipClauseState> GetExistingCompanyMappings(IFlexibleRelationshipState relationship, ColumnMapping companyMapping)
        {
            return relationship.RootClauseGroup.Clauses()
                .Where(c => c.PrimaryKeyExpressionState != null && c.PrimaryKeyExpressionState.Match(
                    column => column.Column.ColumnId == companyMapping.PrimaryKey.Id,
                    literal => false,
                    parameter => false))
                .ToList();
        }

        /// <summary>
        /// Each captured clause is removed by id from the root clause group through the mutator,
        /// and then the company mapping is added.
        /// </summary>
        private void UpdateFlexibleRelationship(FlexibleRelationshipColumnUsage columnUsage)
        {
            columnUsage.ExistingCompanyClauses.Select(c => c.Id).ForEach(id => relationshipClauseStateMutator.RemoveNode(columnUsage.Relationship.RootClauseGroup, id));

            companyMappingAdder.AddCompanyMapping(columnUsage.Relationship, columnUsage.ColumnMapping);
        }

        /// <summary>
        /// Returns null when the relationship has no primary-key reference, or when the factory
        /// gives no reference or an invalid one. Otherwise it creates a mapping provider for the
        /// data source and asks it for the company mapping of the resolved reference. That
        /// provider's result may itself be null.
        /// </summary>
        [ItemCanBeNull]
        private async Task<ColumnMapping> GetCompanyMapping(IPipeline pipeline, IConfiguredDataSource dataSource, IRelationshipState relationship, CancellationToken cancellationToken)
        {
            var primaryKeyReferenceState = relationship.PrimaryKeyReferenceState;
            if (primaryKeyReferenceState == null)
            {
                return null;
            }

            var pipelineReference = pipelineReferenceFactory.CreatePipelineReference(primaryKeyReferenceState);
            if (pipelineReference == null || !pipelineReference.IsValid)
            {
                return null;
            }

            return await companyMappingProviderFactory.Create(dataSource)
                .GetCompanyMapping(pipeline, pipelineReference.Resolve(), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Pairs a cube relationship with its company column mapping and the existing mappings on
        /// the company column that will be removed.
        /// </summary>
        private class CubeRelationshipColumnUsage
        {
            public CubeRelationshipColumnUsage(ICubeRelationshipState relationship, ColumnMapping columnMapping, IReadOnlyList<ICubeRelationshipMapping> existingCompanyMappings)
            {
                Relationship = relationship;
                ColumnMapping = columnMapping;
                ExistingCompanyMappings = existingCompanyMappings;
            }

            public ICubeRelationshipState Relationship { get; }
            public ColumnMapping ColumnMapping { get; }
            public IReadOnlyList<ICubeRelationshipMapping> ExistingCompanyMappings { get; }
        }

        /// <summary>
        /// Pairs a flexible relationship with its company column mapping and the existing clauses
        /// on the company column that will be removed.
        /// </summary>
        private class FlexibleRelationshipColumnUsage
        {
            public FlexibleRelationshipColumnUsage(IFlexibleRelationshipState relationship, ColumnMapping columnMapping, IReadOnlyList<IRelationshipClauseState> existingCompanyClauses)
            {
                Relationship = relationship;
                ColumnMapping = columnMapping;
                ExistingCompanyClauses = existingCompanyClauses;
            }

            public IFlexibleRelationshipState Relationship { get; }
            public ColumnMapping ColumnMapping { get; }
            public IReadOnlyList<IRelationshipClauseState> ExistingCompanyClauses { get; }
        }
    }
}
