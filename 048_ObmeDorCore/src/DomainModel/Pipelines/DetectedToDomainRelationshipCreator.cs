/*
 * Turns a detected relationship into a domain relationship state. It returns null when a column
 * named by any mapping is missing from its pipeline's schema. Otherwise it builds a cube
 * relationship when the two sides are different pipelines, every mapping pairs column with column,
 * and PrimaryKeyMappingsMatchKeys holds. In every other case it builds a flexible relationship
 * whose clauses are joined with AND. Both paths copy the name, detection origin and score, and
 * both get the primary-key pipeline reference from the injected factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public partial class DetectedToDomainRelationshipCreator : IDetectedToDomainRelationshipCreator
    {
        /// <summary>
        /// Builds the reference state for the primary-key pipeline; both the cube and the flexible
        /// path use it.
        /// </summary>
        private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

        public DetectedToDomainRelationshipCreator(
            IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        }

        /// <summary>
        /// The existence check runs first so that neither builder meets a column the schema lacks;
        /// a null result means no relationship is created.
        /// </summary>
        public IRelationshipState CreateRelationship(IDetectedRelationship detectedRelationship)
        {
            if (!AllColumnMappingsExists(detectedRelationship)) return null;

            if (!IsCubeRelationship(detectedRelationship))
                return CreateFlexibleRelationship(detectedRelationship);

            var relationship = CreateCubeRelationship(detectedRelationship);
            return relationship;
        }

        private static bool IsCubeRelationship(IDetectedRelationship detectedRelationship)
        {
            // The checks short-circuit left to right. A relationship from a pipeline to itself
            // always becomes flexible, even when all of its mappings are columns.
            return !IsSelfRelationship(detectedRelationship)
                   && AllMappingsAreColumns(detectedRelationship)
                   && PrimaryKeyMappingsMatchKeys(detectedRelationship);
        }

        private static bool IsSelfRelationship(IDetectedRelationship detectedRelationship)
        {
            return detectedRelationship.ForeignKey.Equals(detectedRelationship.PrimaryKey);
        }

        private static bool AllMappingsAreColumns(IDetectedRelationship detectedRelationship)
        {
            // A literal or parameter on either side of any mapping sends the relationship down the
            // flexible path. With no mappings at all, All returns true.
            return detectedRelationship.Mappings.All(m =>
                m.ForeignKey.IsColumn() && m.PrimaryKey.IsColumn());
        }

        private static bool AllColumnMappingsExists(IDetectedRelationship detectedRelationship)
        {
            // Only column expressions are checked. Literals and parameters map to null and NotNull
            // drops them, so a mapping made only of literals passes.
            return AllColumnMappingsExists(detectedRelationship.PrimaryKey,
                       detectedRelationship.Mappings.Select(m => m.PrimaryKey).Select(GetExpressionColumn).NotNull()) &&
                   AllColumnMappingsExists(detectedRelationship.ForeignKey,
                       detectedRelationship.Mappings.Select(m=>m.ForeignKey).Select(GetExpressionColumn).NotNull());
        }

        private static bool AllColumnMappingsExists(IPipeline pipeline, IEnumerable<ColumnId> columnReferences)
        {
            var schema = pipeline.Schema;
            // A column passes only when the schema indexer returns a non-null entry for its id.
            return columnReferences.All(c => schema[c] != null);
        }

        private static ColumnId GetExpressionColumn(IFlexibleRelationshipForeignKeyClauseExpression expression)
        {
            // The column case gives its column reference and the other cases give null; ?. carries
            // that null through instead of reading ColumnId.
            return expression.Match(
                    column => column.Column,
                    literal => null,
                    parameter => null)
                ?.ColumnId;
        }

        /// <summary>
        /// This is the same extraction for the primary-key expression type, which is a separate
        /// interface from the foreign-key one.
        /// </summary>
        private static ColumnId GetExpressionColumn(IFlexibleRelationshipPrimaryKeyClauseExpressionState expression)
        {
            return expression.Match(
                    column => column.Column,
                    literal => null,
                    parameter => null)
                ?.ColumnId;
        }

        private ICubeRelationshipState CreateCubeRelationship(IDetectedRelationship detectedRelationship)
        {
            // A missing detected name stays null rather than becoming an empty localizable string.
            var name = detectedRelationship.Name != null
                ? new LocalizableString(detectedRelationship.Name)
                : null;
            var relationshipState = new CubeRelationshipState(
                _pipelineReferenceStateFactory.CreateReferenceState(detectedRelationship.PrimaryKey),
                name);
            // Mappings are added in their detected order, and each primary-key column is resolved
            // against the primary-key pipeline's schema.
            detectedRelationship.Mappings.ForEach(m =>
                AddMapping(relationshipState, m, detectedRelationship.PrimaryKey.Schema));
            // Origin and score are set as properties after construction, unlike the flexible path,
            // which passes them to the constructor.
            relationshipState.DetectionOrigin = detectedRelationship.DetectionOrigin;
            relationshipState.DetectionScore = detectedRelationship.DetectionScore;
            return relationshipState;
        }

        private static void AddMapping(
            ICubeRelationshipState relationship, IDetectedRelationshipMapping mapping,
            IPipelineTableSchema primaryKeySchema)
        {
            // A non-column side becomes a NullLocalColumnReference instead of null. Coming from
            // CreateRelationship, every mapping here is column to column, so that fallback is not
            // reached on this path.
            var foreignKey = mapping.ForeignKey.Match(
                                 column => column.Column,
                                 literal => (ILocalColumnReference) null,
                                 parameter => null)
                             ?? new NullLocalColumnReference();

            // Resolve is called directly on the matched reference; the column-only check made
            // before this path is what keeps that reference non-null.
            IColumn primaryKey = mapping.PrimaryKey.Match(
                column => column.Column,
                literal => null,
                parameter => null).Resolve(primaryKeySchema);

            // The original source column mapping is carried onto the new mapping unchanged.
            relationship.AddMapping(new RelationshipMapping(foreignKey, new RemoteColumnReference(primaryKey), mapping.OriginalSourceColumnMapping));
        }

        private IRelationshipState CreateFlexibleRelationship(IDetectedRelationship detectedRelationship)
        {
            // Each mapping gives one clause, in mapping order, under a new group id. With no
            // mappings the result is an empty AND group.
            var clauseGroup = new ClauseGroupState<IRelationshipClauseState>(Guid.NewGuid(),
                detectedRelationship.Mappings.Select(CreateRelationshipClause).ToArray(),
                LogicalOperator.And);
            var name = detectedRelationship.Name != null
                ? new LocalizableString(detectedRelationship.Name)
                : null;
            // Each call gets a fresh RelationshipId, so recreating the same detected relationship
            // yields a different id.
            return new FlexibleRelationshipState(
                new RelationshipId(Guid.NewGuid()), 
                name,
                null,
                _pipelineReferenceStateFactory.CreateReferenceState(detectedRelationship.PrimaryKey),
                clauseGroup, 
                detectedRelationship.DetectionOrigin,
                detectedRelationship.DetectionScore);
        }

        /// <summary>
        /// An empty-string literal on one side turns the clause into an IsEmpty test of the other
        /// side, with the literal side left null. For example, FK literal "" and PK column Id give
        /// "Id IsEmpty". The foreign key is checked first, so when both sides are empty literals
        /// the clause has a null foreign key and keeps the primary-key literal.
        /// </summary>
        private static IRelationshipClauseState CreateRelationshipClause(IDetectedRelationshipMapping mapping)
        {
            if (IsEmptyLiteral(mapping.ForeignKey))
            {
                return CreateClause(null,
                    OperatorType.IsEmpty,
                    mapping.PrimaryKey,
                    mapping.OriginalSourceColumnMapping);
            }

            if (IsEmptyLiteral(mapping.PrimaryKey))
            {
                return CreateClause(mapping.ForeignKey,
                    OperatorType.IsEmpty,
                    null,
                    mapping.OriginalSourceColumnMapping);
            }

            return CreateClause(mapping.ForeignKey,
                OperatorType.Equal,
                mapping.PrimaryKey,
                mapping.OriginalSourceColumnMapping);
        }

        private static bool IsEmptyLiteral(IFlexibleRelationshipForeignKeyClauseExpression expression)
        {
            // Only the literal case can match. A literal whose value is null does not equal
            // string.Empty and therefore yields an Equal clause.
            return expression.Match(
                _ => false,
                literal => literal.Value == string.Empty,
                _ => false);

        }

        private static bool IsEmptyLiteral(IFlexibleRelationshipPrimaryKeyClauseExpressionState expression)
        {
            return expression.Match(
                _ => false,
                literal => literal.Value == string.Empty,
                _ => false);
        }

        private static IRelationshipClauseState CreateClause(
            IFlexibleRelationshipForeignKeyClauseExpression fkExpression,
            OperatorType operatorType, 
            IFlexibleRelationshipPrimaryKeyClauseExpressionState pkExpression,
            ISourceColumnMapping originalMapping)
        {
            // Every clause gets its own new Guid, including clauses built from identical mappings.
            return new RelationshipClauseState(Guid.NewGuid())
            {
                ForeignKeyExpression = fkExpression,
                Operator = operatorType,
                PrimaryKeyExpressionState = pkExpression,
                OriginalSourceColumnMapping = originalMapping
            };
        }
    }
}
