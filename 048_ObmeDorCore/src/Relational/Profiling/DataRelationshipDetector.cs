/*
 * Finds relationships between pipelines in stages, with each stage handled by an injected service.
 * First it reads the relationships that the data sources behind the candidate pipelines report.
 * Those feed candidate detection, and the candidates are then previewed in the warehouse,
 * profiled, scored, and finally turned into relationships when they look likely. The detector
 * itself only orders these calls and hands along the options, the warehouse context, the logger
 * and the cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.Async;
using Serilog;
using UnexpectedSituationException = Pelvazo.Exceptions.UnexpectedSituationException;
using System.Linq;

namespace ObmeDor.Core.Relational.Profiling
{
	internal class DataRelationshipDetector : IDataRelationshipDetector
	{
		private readonly IReadOnlyModel model;
		private readonly IWarehouseOperationContext warehouseOperationContext;
		private readonly IRelationshipCandidatePreviewer relationshipCandidatePreviewer;
		private readonly RelationshipDetectionOptions options;
		private readonly IDataSourceRelationshipsProvider dataSourceRelationshipsProvider;
		private readonly IRelationshipCandidateDetector relationshipCandidateDetector;
		private readonly IRelationshipCandidateScorer relationshipCandidateScorer;
		private readonly IRelationshipCandidateProfiler relationshipCandidateProfiler;
		private readonly ICandidateToRelationshipCreator candidateToRelationshipCreator;
		private readonly IPipelineDataSuppliersProvider pipelinesFromDataSuppliersProvider;

		public DataRelationshipDetector(IReadOnlyModel model,
			IWarehouseOperationContext warehouseOperationContext,
			IRelationshipCandidatePreviewer relationshipCandidatePreviewer,
			RelationshipDetectionOptions options,
			IDataSourceRelationshipsProvider dataSourceRelationshipsProvider,
			IRelationshipCandidateDetector relationshipCandidateDetector,
			IRelationshipCandidateScorer relationshipCandidateScorer,
			IRelationshipCandidateProfiler relationshipCandidateProfiler,
			ICandidateToRelationshipCreator candidateToRelationshipCreator,
			IPipelineDataSuppliersProvider pipelinesFromDataSuppliersProvider
			)
		{
			this.model = model;
            this.warehouseOperationContext = warehouseOperationContext;
			this.relationshipCandidatePreviewer = relationshipCandidatePreviewer;
			this.options = options;
			this.dataSourceRelationshipsProvider = dataSourceRelationshipsProvider;
			this.relationshipCandidateDetector = relationshipCandidateDetector;
			this.relationshipCandidateScorer = relationshipCandidateScorer;
			this.relationshipCandidateProfiler = relationshipCandidateProfiler;
			this.candidateToRelationshipCreator = candidateToRelationshipCreator;
			this.pipelinesFromDataSuppliersProvider = pipelinesFromDataSuppliersProvider;
		}

		/// <summary>
		/// The two stages run one after the other because candidate detection needs the complete
		/// list of data source relationships before any scoring can start.
		/// </summary>
		public async Task<IEnumerable<IDetectedRelationship>> DetectRelationships(IReadOnlyList<DataRelationshipDetectionCandidate> candidates,
			Serilog.ILogger logger,
			CancellationToken cancellationToken)
		{
			IReadOnlyList<DataSourceRelationship> dataSourcesWithRelationships = await ReadDataSourceRelationships(candidates, cancellationToken)
				.ConfigureAwait(false);
			return await GetDataDetectedRelationships(dataSourcesWithRelationships, candidates, logger, cancellationToken)
				.ConfigureAwait(false);
		}

		/// <summary>
		/// Only candidates whose loader reads from a data source table contribute here, since
		/// OfType skips the rest. Distinct removes repeated resolved data sources by their default
		/// equality, so a shared source is queried once only when Resolve returns equal objects.
		/// </summary>
		private async Task<IReadOnlyList<DataSourceRelationship>> ReadDataSourceRelationships(
			IEnumerable<DataRelationshipDetectionCandidate> candidateProvider,
			CancellationToken cancellationToken)
		{
			// Tables are collected from the primary data suppliers of every pipeline in the model,
			// not only the candidates. The provider therefore gets all of a source's tables, and a
			// source id with no entry yields an empty sequence from the lookup.
			ILookup<DomainObjectId, VirtualTableId> allTablesByDataSource =
				pipelinesFromDataSuppliersProvider.AllPrimaryDataSuppliers(model.AllPipelines)
					.ToLookup(ds => ds.DataSource.Id, ds => ds.TableId);

			return await candidateProvider
				.Select(p => p.Pipeline.Loader)
				.OfType<IFromDataSourceTableLoader>()
				.Select(loader => loader.DataSource.Resolve())
				.Distinct()
				.SelectManyAsync(
					ds => AsyncEnumerableHelpers.AwaitEnumerable((ct) =>
						dataSourceRelationshipsProvider.GetRelationshipsFromDataSource(ds, allTablesByDataSource[ds.Id], ct)),
					(ds, r) => new DataSourceRelationship(ds.Id, r))
				.ToListAsync(cancellationToken)
				.ConfigureAwait(false);
        }

        private async Task<IEnumerable<IDetectedRelationship>> GetDataDetectedRelationships(IReadOnlyList<DataSourceRelationship> dataSourcesWithRelationships,
			IReadOnlyList<DataRelationshipDetectionCandidate> candidates,
			Serilog.ILogger logger,
			CancellationToken cancellationToken)
		{
			IEnumerable<ScoredRelationshipCandidate> scoredCandidates = await GetScoredCandidates(candidates, dataSourcesWithRelationships, logger, cancellationToken)
				.ConfigureAwait(false);
			return candidateToRelationshipCreator.CreateRelationshipsFromLikelyCandidates(scoredCandidates, options, logger);
		}

		private async Task<IEnumerable<ScoredRelationshipCandidate>> GetScoredCandidates(IReadOnlyList<DataRelationshipDetectionCandidate> dataDetectionCandidates,
			IReadOnlyList<DataSourceRelationship> dataSourcesWithRelationships,
			Serilog.ILogger logger,
			CancellationToken cancellationToken)
		{
			// Candidate detection is synchronous, and previewing is the only awaited stage in this
			// method.
			IReadOnlyList<RelationshipCandidate> relationshipCandidates =
				relationshipCandidateDetector.DetectRelationshipCandidates(dataDetectionCandidates, dataSourcesWithRelationships);

			IEnumerable<PreviewedRelationshipCandidate> previewedCandidates =
				await relationshipCandidatePreviewer.PreviewCandidates(relationshipCandidates, warehouseOperationContext, cancellationToken).ConfigureAwait(false);

			// Candidates where either side's profile has zero distinct values are dropped before
			// scoring. ToList materializes the filtered set once before it is passed on.
			var profiledCandidates = relationshipCandidateProfiler.ProfileCandidates(previewedCandidates, warehouseOperationContext.CommandExecutor, logger, cancellationToken)
				.Where(c => c.FromProfile.DistinctCount > 0 && c.ToProfile.DistinctCount > 0)
				.ToList();

			// ToList makes scoring complete before the result is handed to the relationship
			// creator.
			return relationshipCandidateScorer.ScoreCandidates(profiledCandidates, options)
				.ToList();
		}
	}


	/// <summary>
	/// Pairs a relationship read from a data source with the id of the source it came from.
	/// </summary>
	public record DataSourceRelationship(DomainObjectId DataSourceId, SourceRelationship Relationship);
}
