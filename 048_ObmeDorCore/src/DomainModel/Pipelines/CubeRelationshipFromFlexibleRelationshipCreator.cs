/*
 * Turns a flexible relationship into a cube relationship in two passes. First, equality clauses
 * directly under an AND root group become foreign-key-to-primary-key mappings when both their
 * sides are columns. Then the relationship's pipeline is hydrated to find its primary key
 * pipeline. The mappings are rebuilt as one per key column of that pipeline, reusing the local
 * column of the first clause mapping that names the key, or else a local reference built from
 * empty strings. The hydrater and the pipeline reference factory are used only in the second pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <inheritdoc cref="ICubeRelationshipFromFlexibleRelationshipCreator"/>
    public class CubeRelationshipFromFlexibleRelationshipCreator : ICubeRelationshipFromFlexibleRelationshipCreator
    {
        /// <summary>
        /// Rebuilds the pipeline from the flexible relationship so that its primary key pipeline
        /// and key columns can be read.
        /// </summary>
        private IFlexibleRelationshipHydrater hydrater;
        /// <summary>
        /// Passed unchanged to the hydrater on every hydration.
        /// </summary>
        private IPipelineReferenceFactory     pipelineReferenceFactory;

        public CubeRelationshipFromFlexibleRelationshipCreator(IFlexibleRelationshipHydrater hydrater, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            this.hydrater = hydrater;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
        }

        /// <inheritdoc cref="ICubeRelationshipFromFlexibleRelationshipCreator.Create"/>
        public ICubeRelationshipState Create(IFlexibleRelationshipState flexibleRelationship)
        {
            // Clause mappings only supply local columns; which remote columns appear, and in what
            // order, comes from the hydrated primary key in GetUpdatedMapping.
            IEnumerable<ICubeRelationshipMapping> mappings = ConvertClausesToMappings(flexibleRelationship.RootClauseGroup);
            mappings = this.GetUpdatedMapping(flexibleRelationship, mappings);

            // The fixed arguments give every created cube relationship the same shape: active,
            // many-to-one, not an attribute relationship, and with no history revision inference
            // column. Id, names, primary key reference and detection data are copied across.
            return new CubeRelationshipState(
                flexibleRelationship.Id,
                flexibleRelationship.Name,
                flexibleRelationship.Description,
                flexibleRelationship.PrimaryKeyReferenceState,
                mappings,
                flexibleRelationship.DetectionOrigin,
                flexibleRelationship.DetectionScore,
                historyRevisionInferenceColumn: null, // other version: bridgingColumn: null, isDefault: true, isInternal: false
                isActive: true,
                cardinality: RelationshipCardinality.ManyToOne,
                isAttributeRelationship: false);
        }

        /// <summary>
        /// Only clauses that are direct children of an AND root are read; clauses inside nested
        /// groups yield nothing, and a non-AND root gives no mappings at all. For example, a AND b
        /// AND (c OR d) yields mappings from a and b only, and only if each passes
        /// IsConvertibleToMapping.
        /// </summary>
        private static IEnumerable<ICubeRelationshipMapping> ConvertClausesToMappings(IClauseGroupState<IRelationshipClauseState> rootClauseGroup)
        {
            if (rootClauseGroup.LogicalOperator == LogicalOperator.And)
            {
                return rootClauseGroup.Children
                                      //Convert children clauses to a SelectMany of all children that themselves are clauses (and are direct children of this group)
                                      .SelectMany(c => c.Match<IRelationshipClauseState, Maybe<IRelationshipClauseState>>(clause => clause.Maybe(), group => Maybe.None<IRelationshipClauseState>()))
                                      //Only convert clauses that are not 'Not', are Equal, and have left and right sides that are columns
                                      .Where(IsConvertibleToMapping)
                                      //Convert the 'AND' (not 'NOT') clauses to mappings
                                      .Select(ConvertToMapping);
            }

            //If we don't have an 'AND' (not 'OR') at the root then no mappings can be calculated
            return Enumerable.Empty<ICubeRelationshipMapping>();
        }

        /// <summary>
        /// Pipeline key columns drive the result. For keys A and B with clause mappings X=A and
        /// Y=C, the result is X→A and an empty-string local reference→B, while Y=C is dropped
        /// because C is not a key. If no primary key pipeline resolves, the result is empty even
        /// when clauses produced mappings.
        /// </summary>
        private IEnumerable<ICubeRelationshipMapping> GetUpdatedMapping(IFlexibleRelationshipState flexibleRelationship, IEnumerable<ICubeRelationshipMapping> mapping)
        {
            IEnumerable<RemoteColumnReference> primaryKeyColumns = this.GetRemoteColumnReferences(flexibleRelationship);
            // Display names of the key columns, used to keep only the clause mappings whose
            // primary key is one of them.
            HashSet<string> flexibleRelationshipKeyNamesHash = this.GetPrimaryKeys(flexibleRelationship).ToHashSet(k => k?.Name.Display.ToString());
            IReadOnlyDictionary<string, LocalColumnReference> localReferences = GetLocalColumnReferences(mapping, flexibleRelationshipKeyNamesHash);

            return primaryKeyColumns.Select(
                remote =>
                {
                    (ColumnId colName, DisplayName display, DatabaseName database) = ReturnDefaultValuesForNameColumnIdDatabaseName();
                    // A key with no matching clause mapping still gets a mapping, with a local
                    // reference of empty-string id and names.
                    return new RelationshipMapping(localReferences.GetMaybe(remote.Name).Or(new LocalColumnReference(colName, display, database)), remote);
                });
        }

        /// <summary>
        /// The hydrater runs on each call, and GetUpdatedMapping calls this twice (directly and
        /// through GetRemoteColumnReferences). Keys are mapped to columns through the schema
        /// indexer in key order, and no primary key pipeline gives an empty sequence.
        /// </summary>
        private IEnumerable<IColumn> GetPrimaryKeys(IFlexibleRelationshipState flexibleRelationship)
        {
            var                       isParentPipelineJudge = new IsParentPipelineJudge(new DomainObjectId(flexibleRelationship.Id));
            IPipeline?                pkPipeline            = hydrater.Hydrate(flexibleRelationship, isParentPipelineJudge, pipelineReferenceFactory).ResolvePrimaryKey();
            if (pkPipeline is null) return Array.Empty<IColumn>();
            IPipelineTableSchema pkPipelineSchema = pkPipeline.Schema;
            return pkPipeline.Keys.Select(k => pkPipelineSchema[k]);
        }

        private IEnumerable<RemoteColumnReference> GetRemoteColumnReferences(IFlexibleRelationshipState flexibleRelationship)
        {
            return this.GetPrimaryKeys(flexibleRelationship).Select(k => new RemoteColumnReference(k));
        }

        /// <summary>
        /// When several mappings name the same key, GroupBy followed by First keeps the earliest,
        /// so with X=A then Z=A, key A gets X. Mappings with a null primary key name are filtered
        /// out before grouping.
        /// </summary>
        private static IReadOnlyDictionary<string, LocalColumnReference> GetLocalColumnReferences(IEnumerable<ICubeRelationshipMapping> mappings, HashSet<string> flexibleRelationshipKeyNames)
        {
            return mappings.Where(m => m.PrimaryKey.Name != null && flexibleRelationshipKeyNames.Contains(m.PrimaryKey.Name))
                           .GroupBy(m => m.PrimaryKey.Name)
                           .Select(g => g.First())
                           .ToDictionary(cr => cr.PrimaryKey.Name?.Value,
                                         CreateLocalReferenceWithDefaultsIfNull);
        }

        /// <summary>
        /// Each of the foreign key's id, name and database name falls back to its empty-string
        /// default on its own. A NullLocalColumnReference therefore ends up as three empty-string
        /// values.
        /// </summary>
        private static LocalColumnReference CreateLocalReferenceWithDefaultsIfNull(ICubeRelationshipMapping m)
        {
            var (colName, display, database) = ReturnDefaultValuesForNameColumnIdDatabaseName();
            return new LocalColumnReference(m.ForeignKey.ColumnId ?? colName,
                                            m.ForeignKey.Name ?? display,
                                            m.ForeignKey.DatabaseName ?? database);
        }

        /// <summary>
        /// Shared source of the empty-string ColumnId, DisplayName and DatabaseName used whenever a
        /// key lacks a local column or a foreign key part is null.
        /// </summary>
        private static (ColumnId Col, DisplayName display, DatabaseName databaseName) ReturnDefaultValuesForNameColumnIdDatabaseName()
        {
            return (new ColumnId(string.Empty), new DisplayName(string.Empty), new DatabaseName(string.Empty));
        }

        /// <summary>
        /// The null checks come first because IsColumn is called on both expressions. Negated
        /// clauses and any operator other than Equal are rejected as well.
        /// </summary>
        private static bool IsConvertibleToMapping(IRelationshipClauseState relationshipClause)
        {
            if (relationshipClause.ForeignKeyExpression is null || relationshipClause.PrimaryKeyExpressionState is null)
                return false;

            return relationshipClause.ForeignKeyExpression.IsColumn() &&
                   relationshipClause.PrimaryKeyExpressionState.IsColumn() &&
                   relationshipClause.Operator == OperatorType.Equal &&
                   !relationshipClause.Not;
        }

        /// <summary>
        /// Carries OriginalSourceColumnMapping into the mapping; GetUpdatedMapping later builds new
        /// mappings from only the local and remote columns.
        /// </summary>
        private static ICubeRelationshipMapping ConvertToMapping(IRelationshipClauseState relationshipClause)
        {
            ILocalColumnReference fkColumn      = GetForeignKeyColumnReference(relationshipClause.ForeignKeyExpression);
            IRemoteColumnReference primaryKeyColumn = GetPrimaryKeyColumnReference(relationshipClause.PrimaryKeyExpressionState);
            return new RelationshipMapping(fkColumn, primaryKeyColumn, relationshipClause.OriginalSourceColumnMapping);
        }

        /// <summary>
        /// A literal or parameter expression, or a null expression, gives a
        /// NullLocalColumnReference rather than null.
        /// </summary>
        private static ILocalColumnReference GetForeignKeyColumnReference(IFlexibleRelationshipForeignKeyClauseExpression? expression)
        {
            return expression?.Match(
                       column => column.Column,
                       literal => (ILocalColumnReference?) null,
                       parameter => (ILocalColumnReference?) null) ?? new NullLocalColumnReference();
        }

        /// <summary>
        /// Falls back to NullRemoteColumnReference when the expression is null, is a literal or
        /// parameter, or names a column with no ColumnId. Otherwise the id, name and database name
        /// are copied into a new RemoteColumnReference.
        /// </summary>
        private static IRemoteColumnReference GetPrimaryKeyColumnReference(IFlexibleRelationshipPrimaryKeyClauseExpressionState? expression)
        {
            IColumnReferenceState? column = expression?.Match(
                column => column.Column,
                literal => (IColumnReferenceState?) null,
                parameter => (IColumnReferenceState?) null);

            return column?.ColumnId == null
                       ? new NullRemoteColumnReference()
                       : new RemoteColumnReference(column.ColumnId, column.Name, column.DatabaseName);
        }
    }
}
