/*
 * Builds a flexible relationship from a cube relationship by turning every mapping into an
 * equality clause between its foreign key column and its primary key column, all under one AND
 * group. Id, names, primary key reference and detection data are copied. Cube-only settings such
 * as cardinality and active state are not carried over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <inheritdoc cref="IFlexibleRelationshipFromCubeRelationshipCreator"/>
    public class FlexibleRelationshipFromCubeRelationshipCreator : IFlexibleRelationshipFromCubeRelationshipCreator
    {
        /// <inheritdoc cref="IFlexibleRelationshipFromCubeRelationshipCreator.Create"/>
        public IFlexibleRelationshipState Create(ICubeRelationshipState cubeRelationship)
        {
            return new FlexibleRelationshipState(cubeRelationship.Id,
                                                 cubeRelationship.Name,
                                                 cubeRelationship.Description,
                                                 cubeRelationship.PrimaryKeyReferenceState,
                                                 ConvertMappingsToClauses(cubeRelationship.Mappings),
                                                 cubeRelationship.DetectionOrigin,
                                                 cubeRelationship.DetectionScore);
        }

        /// <summary>
        /// Clauses keep the order of the mappings, and an empty mapping list gives an empty AND
        /// group. The group gets a fresh Guid on every call, so converting the same cube
        /// relationship twice gives different group ids.
        /// </summary>
        private static IClauseGroupState<IRelationshipClauseState> ConvertMappingsToClauses(IReadOnlyList<ICubeRelationshipMapping> mappings)
        {
            return new ClauseGroupState<IRelationshipClauseState>(
                Guid.NewGuid(),
                mappings.Select(CreateClause).ToList(),
                LogicalOperator.And);
        }

        /// <summary>
        /// Each clause is Equal, not negated, and has a column on both sides, which are the
        /// conditions the flexible-to-cube conversion checks when reading clauses back. The clause
        /// id is a new Guid, and the original source column mapping is copied over.
        /// </summary>
        private static IRelationshipClauseState CreateClause(ICubeRelationshipMapping cubeRelationshipMapping)
        {
            var rightColumn = new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(new ColumnReferenceState(cubeRelationshipMapping.PrimaryKey));
            return new RelationshipClauseState(Guid.NewGuid())
                   {
                       Operator = OperatorType.Equal,
                       Not      = false,
                       ForeignKeyExpression = new FlexibleRelationshipForeignKeyColumnClauseExpression(cubeRelationshipMapping
                                                                                                           .ForeignKey),
                       PrimaryKeyExpressionState   = rightColumn,
                       OriginalSourceColumnMapping = cubeRelationshipMapping.OriginalSourceColumnMapping
                   };
        }
    }
}
