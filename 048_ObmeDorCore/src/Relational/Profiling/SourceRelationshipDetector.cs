/*
 * Reads declared relationships from the data sources behind the candidate pipelines and turns
 * those touching a candidate into detected relationships. ReadDataSourceRelationships fetches
 * relationships once per distinct data source, limited to tables that model pipelines load as
 * their primary supplier. DetectRelationships then filters each relationship through
 * IsRelatedToPipelineInList, passes the survivors to the creator, and yields only non-null
 * results. Matching narrows from IsRelated, which checks the data source and primary table, to
 * ExpressionRelates, which checks column names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Async;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.Relational.Profiling
{
    internal class SourceRelationshipDetector : ISourceRelationshipDetector
    {
        private IReadOnlyModel model;
        private IDataSourceRelationshipsProvider dataSourceRelationshipsProvider;
        private ISourceToDetectedRelationshipCreator sourceToDetectedRelationshipCreator;
        private IPipelineDataSuppliersProvider pipelineDataSuppliersProvider;

        public SourceRelationshipDetector
        (
            IReadOnlyModel model,
            IDataSourceRelationshipsProvider dataSourceRelationshipsProvider,
            ISourceToDetectedRelationshipCreator sourceToDetectedRelationshipCreator,
            IPipelineDataSuppliersProvider pipelineDataSuppliersProvider
        )
        {
            this.model = model;
            this.dataSourceRelationshipsProvider = dataSourceRelationshipsProvider;
            this.sourceToDetectedRelationshipCreator = sourceToDetectedRelationshipCreator;
            this.pipelineDataSuppliersProvider = pipelineDataSuppliersProvider;
        }

        public IAsyncEnumerable<IDetectedRelationship> DetectRelationships(IReadOnlyList<SourceRelationshipDetectionCandidate> candidates)
        {
            // No work starts until enumeration. The token given by the consumer reaches the local
            // function through EnumeratorCancellation, so it governs both reading and creating.
            return AsyncEnumerable.Create(ct => DetectRelationships(candidates, ct));

            async IAsyncEnumerator<IDetectedRelationship> DetectRelationships(IReadOnlyList<SourceRelationshipDetectionCandidate> candidates, [EnumeratorCancellation] CancellationToken cancellationToken)
            {
                // Every relationship from every data source is read before the first one is
                // filtered or yielded.
                var relationships = await ReadDataSourceRelationships(candidates, cancellationToken).ConfigureAwait(false);

                foreach (var detectedRelationship in relationships)
                {
                    if (IsRelatedToPipelineInList(detectedRelationship, candidates))
                    {
                        // A fresh lookup over all model pipelines is built for each matching
                        // relationship. A null result from the creator is dropped, not yielded.
                        IDetectedRelationship? r = await sourceToDetectedRelationshipCreator
                            .CreateDetectedRelationship
                            (
                                detectedRelationship.DataSourceId,
                                detectedRelationship.Relationship,
                                new FromDataSourcePipelineLookup(model.AllPipelines),
                                cancellationToken
                            )
                            .ConfigureAwait(false);

                        if (r != null)
                            yield return r;
                    }
                }
            }
        }

        /// <summary>
        /// True if any candidate matches the relationship's foreign key side, or any candidate that
        /// is not foreign-key-only matches its primary key side. A column-restricted candidate is
        /// therefore found only as the foreign table.
        /// </summary>
        private static bool IsRelatedToPipelineInList
        (
            DataSourceRelationship detectedRelationship,
            IReadOnlyList<SourceRelationshipDetectionCandidate> candidates
        )
        {
            return
                candidates
                    .Any
                    (
                        p =>
                            IsRelated
                            (
                                p,
                                detectedRelationship.DataSourceId,
                                detectedRelationship.Relationship.ForeignKey,
                                detectedRelationship.Relationship.Mappings.Select(m => m.ForeignKey)
                            )
                    ) ||
                candidates
                    .Any
                    (
                        p =>
                            p.ForeignKeyOnly == false &&
                            IsRelated
                            (
                                p,
                                detectedRelationship.DataSourceId,
                                detectedRelationship.Relationship.PrimaryKey,
                                detectedRelationship.Relationship.Mappings.Select(m => m.PrimaryKey)
                            )
                    );
        }

        /// <summary>
        /// All three must hold: same data source id, the side's table equals the pipeline's primary
        /// source table, and at least one mapping expression on that side relates to the candidate.
        /// An empty mapping list never matches.
        /// </summary>
        private static bool IsRelated
        (
            SourceRelationshipDetectionCandidate candidate,
            DomainObjectId dataSourceId,
            Pelvazo.DataSource.Api.Common.Schema.VirtualTableId tableId,
            IEnumerable<ISourceRelationshipMappingExpression> mappingExpressions
        )
        {
            return
                candidate.Pipeline.Loader.DataSource.Id == dataSourceId &&
                candidate.Pipeline.Loader.PrimarySourceTable == tableId &&
                mappingExpressions.Any(e => ExpressionRelates(e, candidate));
        }

        /// <summary>
        /// An unrestricted candidate accepts any expression. A restricted one accepts only column
        /// expressions naming one of its columns; literal and parameter expressions never match.
        /// </summary>
        private static bool ExpressionRelates(ISourceRelationshipMappingExpression sourceRelationshipMappingExpression, SourceRelationshipDetectionCandidate candidate)
        {
            if (candidate.Columns != null)
            {
                return sourceRelationshipMappingExpression
                    .Match
                    (
                        column => ColumnInCandidateColumns(column, candidate.Columns),
                        caseInsensitiveColumn => CaseInsensitiveColumnInCandidateColumns(caseInsensitiveColumn, candidate.Columns),
                        literal => false,
                        parameter => false
                    );
            }

            return true;
        }

        /// <summary>
        /// Compares against each candidate column's database name with ordinal, case-sensitive
        /// equality: "CustomerId" does not match "customerid" here but does in the case-insensitive
        /// variant below.
        /// </summary>
        private static bool ColumnInCandidateColumns(ColumnSourceRelationshipMappingExpression expression, IReadOnlyList<IColumn> candidateColumns)
        {
            return
                candidateColumns
                    .Select(c => c.Name.Database.Value)
                    .Contains(expression.SourceColumnName, new LambdaComparer<string>((a, b) => (string.Equals(a, b, System.StringComparison.Ordinal))));
        }

        private static bool CaseInsensitiveColumnInCandidateColumns(CaseInsensitiveColumnSourceRelationshipMappingExpression expression, IReadOnlyList<IColumn> candidateColumns)
        {
            return
                candidateColumns
                    .Select(c => c.Name.Database.Value)
                    .Contains(expression.SourceColumnName, new LambdaComparer<string>((a, b) => (string.Equals(a, b, System.StringComparison.OrdinalIgnoreCase))));
        }

        /// <summary>
        /// The lookup covers primary suppliers of all model pipelines, not only the candidates. An
        /// ILookup yields an empty sequence for an unknown data source id. Distinct queries each
        /// resolved data source once, and every returned relationship is tagged with its source's
        /// id.
        /// </summary>
        private async Task<IReadOnlyList<DataSourceRelationship>> ReadDataSourceRelationships
        (
            IReadOnlyList<SourceRelationshipDetectionCandidate> candidates,
            CancellationToken cancellationToken
        )
        {
            ILookup<DomainObjectId, Pelvazo.DataSource.Api.Common.Schema.VirtualTableId> tablesByDataSource = pipelineDataSuppliersProvider.AllPrimaryDataSuppliers(model.AllPipelines).ToLookup(ds => ds.DataSource.Id, ds => ds.TableId);

            return
                await candidates
                    .Select(p => p.Pipeline.Loader.DataSource.Resolve())
                    .Distinct()
                    .SelectManyAsync
                    (
                        ds => AsyncEnumerableHelpers
                            .AwaitEnumerable
                            (
                                ct => dataSourceRelationshipsProvider.GetRelationshipsFromDataSource(ds, tablesByDataSource[ds.Id], ct)
                            ),
                        (ds, r) => new DataSourceRelationship(ds.Id, r)
                    )
                    .ToListAsync(cancellationToken)
                    .ConfigureAwait(false);
        }
    }
}
