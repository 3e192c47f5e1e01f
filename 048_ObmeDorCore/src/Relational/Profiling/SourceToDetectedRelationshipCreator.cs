/*
 * Converts a relationship declared by a data source into a detected relationship between
 * pipelines. The public method pairs each pipeline loaded from the foreign-key table with each
 * pipeline loaded from the primary-key table, in that nested order. For each pair it builds the
 * mappings through the foreign-key and primary-key mapping creators and lets the custom-mapping
 * step add to the relationship. It returns the first result whose clauses all resolve. Null means
 * no pairing produced a valid relationship, which includes the case where either table has no
 * pipelines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using Pelvazo.Text;

namespace ObmeDor.Core.Relational.Profiling
{
    class SourceToDetectedRelationshipCreator : ISourceToDetectedRelationshipCreator
    {
        readonly IAddsCustomSourceRelationshipMappings addsCustomSourceRelationshipMappings;
        readonly DetectedRelationshipForeignKeyMappingCreator detectedRelationshipForeignKeyMappingCreator;
        readonly DetectedRelationshipPrimaryKeyMappingCreator detectedRelationshipPrimaryKeyMappingCreator;

        public SourceToDetectedRelationshipCreator(IAddsCustomSourceRelationshipMappings addsCustomSourceRelationshipMappings, 
            DetectedRelationshipForeignKeyMappingCreator detectedRelationshipForeignKeyMappingCreator,
            DetectedRelationshipPrimaryKeyMappingCreator detectedRelationshipPrimaryKeyMappingCreator
            )
        {
            this.addsCustomSourceRelationshipMappings = addsCustomSourceRelationshipMappings;
            this.detectedRelationshipForeignKeyMappingCreator = detectedRelationshipForeignKeyMappingCreator;
            this.detectedRelationshipPrimaryKeyMappingCreator = detectedRelationshipPrimaryKeyMappingCreator;
        }

        public async Task<IDetectedRelationship?> CreateDetectedRelationship(DomainObjectId dataSourceId,
            SourceRelationship sourceRelationship, IFromDataSourcePipelineLookup fromDataSourcePipelineLookup,
            CancellationToken cancellationToken)
        {
            // Example: with two pipelines from the foreign-key table and three from the
            // primary-key table, up to six pairs are built and checked, foreign-key pipeline
            // outermost, stopping at the first valid one.
            foreach (var fkPipeline in fromDataSourcePipelineLookup.GetPipelinesFromTable(dataSourceId, sourceRelationship.ForeignKey))
            {
                foreach (var pkPipeline in fromDataSourcePipelineLookup.GetPipelinesFromTable(dataSourceId, sourceRelationship.PrimaryKey))
                {
                    // Each attempt awaits the custom-mapping step before validation, so that work
                    // is also done for pairs that are then rejected; the cancellation token is
                    // passed along to it.
                    var detectedRelationship = await CreateDetectedRelationship(dataSourceId, sourceRelationship, fkPipeline, pkPipeline, fromDataSourcePipelineLookup, cancellationToken).ConfigureAwait(false);

                    if (IsValidPipelineRelationship(detectedRelationship))
                    {
                        return detectedRelationship;
                    }
                }
            }

            return null;
        }

        async Task<IDetectedRelationship> CreateDetectedRelationship(
            DomainObjectId dataSourceId,
            SourceRelationship sourceRelationship, 
            IPipeline fkPipeline,
            IPipeline pkPipeline, 
            IFromDataSourcePipelineLookup fromDataSourcePipelineLookup, 
            CancellationToken cancellationToken)
        {
            var detectedRelationship = CreateDetectedRelationship(sourceRelationship, fkPipeline, pkPipeline);

            var configuredDataSource = fromDataSourcePipelineLookup.GetDataSource(dataSourceId);
            // Custom mappings are added after the base relationship exists and before validation,
            // so whatever they contribute is checked together with the declared mappings.
            await addsCustomSourceRelationshipMappings.AddMappings(configuredDataSource, detectedRelationship, cancellationToken).ConfigureAwait(false);

            return detectedRelationship;
        }

        IDetectedRelationship CreateDetectedRelationship(SourceRelationship sourceRelationship, IPipeline fkPipeline, IPipeline pkPipeline)
        {
            var relationshipMappings = GetPipelineRelationshipMappings(sourceRelationship.Mappings, fkPipeline, pkPipeline);

            // Relationships created here are marked as coming from the data source, get a fixed
            // score of 1 and keep the source relationship's name.
            return new DetectedRelationship(fkPipeline, pkPipeline, relationshipMappings)
            {
                DetectionOrigin = RelationshipOrigin.FromDataSource,
                DetectionScore = 1,
                Name = sourceRelationship.Name
            };
        }

        IEnumerable<IDetectedRelationshipMapping> GetPipelineRelationshipMappings(IEnumerable<SourceRelationshipMapping> mappings, IPipeline fkPipeline,
            IPipeline pkPipeline)
        {
            // Each source mapping becomes one detected mapping. The source-column pair may be
            // null, which happens when either side is a literal or a parameter, or when a column
            // lookup yields nothing.
            return mappings.Select(m =>
                new DetectedRelationshipMapping(
                    detectedRelationshipForeignKeyMappingCreator.CreateForeignKeyMapping(fkPipeline, m.ForeignKey),
                    detectedRelationshipPrimaryKeyMappingCreator.CreatePrimaryKeyMapping(pkPipeline, m.PrimaryKey),
                    CreateSourceMapping(m, fkPipeline, pkPipeline)
                )
            );
        }

        /// <summary>
        /// All returns true on an empty sequence, so a relationship with no mappings counts as
        /// valid; otherwise every foreign-key clause and every primary-key clause must pass.
        /// </summary>
        static bool IsValidPipelineRelationship(IDetectedRelationship detectedRelationship)
        {
            var foreignKeyColumnClausesAreValid = detectedRelationship.Mappings.Select(m => m.ForeignKey).All(ForeignKeyClauseExpressionIsValid);
            var primaryKeyColumnClausesAreValid = detectedRelationship.Mappings.Select(m => m.PrimaryKey).All(PrimaryKeyClauseExpressionIsValid);

            return foreignKeyColumnClausesAreValid && primaryKeyColumnClausesAreValid;
        }

        static bool ForeignKeyClauseExpressionIsValid(IFlexibleRelationshipForeignKeyClauseExpression expression)
        {
            // A column clause passes only when it resolved to a column with an Id. Literal and
            // parameter clauses pass when their text is not empty.
            return expression.Match(column => column.Column?.ColumnId != null,
                literal => literal.Value.IsNotEmpty(),
                parameter => parameter.Name.Value.IsNotEmpty());
        }

        static bool PrimaryKeyClauseExpressionIsValid(IFlexibleRelationshipPrimaryKeyClauseExpressionState expression)
        {
            // Same rule as the foreign-key check, applied to the primary-key clause states built
            // by DetectedRelationshipPrimaryKeyMappingCreator.
            return expression.Match(column => column.Column?.ColumnId != null,
                literal => literal.Value.IsNotEmpty(),
                parameter => parameter.Name.Value.IsNotEmpty());
        }

        /// <summary>
        /// Looks up the columns in each pipeline's loader source schema, not in the pipeline
        /// schema, so the mapping records source column Ids and data types.
        /// </summary>
        static ISourceColumnMapping? CreateSourceMapping(SourceRelationshipMapping sourceRelationshipMapping, IPipeline fkPipeline, IPipeline pkPipeline)
        {
            var foreignKeyColumn = GetSourceColumn(fkPipeline, sourceRelationshipMapping.ForeignKey);
            var primaryKeyColumn = GetSourceColumn(pkPipeline, sourceRelationshipMapping.PrimaryKey);

            // If either side is unresolved, the whole source mapping is left out rather than
            // half-filled.
            if (foreignKeyColumn == null || primaryKeyColumn == null)
                return null;

            return new SourceColumnMapping(
                CreateSourceMappingExpression(foreignKeyColumn),
                CreateSourceMappingExpression(primaryKeyColumn)
            );
        }

        static ISourceMappingColumnReference CreateSourceMappingExpression(IColumn column)
        {
            return new SourceMappingColumnReference(column.Id, column.DataType);
        }

        static IColumn? GetSourceColumn(IPipeline pipeline, ISourceRelationshipMappingExpression expression)
        {
            // Only the two column kinds name a source column; literals and parameters have none,
            // so they give null.
            return expression.Match<IColumn?>(column =>
                    SourceColumn(pipeline, column),
                caseInsensitiveColumn => SourceColumnIgnoreCase(pipeline, caseInsensitiveColumn),
                literal => null,
                parameter => null);
        }

        static IColumn SourceColumn(IPipeline pipeline, ColumnSourceRelationshipMappingExpression expression)
        {
            return pipeline.Loader.SourceSchema.GetColumnByName(new DatabaseName(expression.SourceColumnName));
        }

        static IColumn? SourceColumnIgnoreCase(IPipeline pipeline, CaseInsensitiveColumnSourceRelationshipMappingExpression expression)
        {
            return pipeline.Loader.SourceSchema.GetColumnByNameIgnoreCase(new DatabaseName(expression.SourceColumnName));
        }
    }
}
