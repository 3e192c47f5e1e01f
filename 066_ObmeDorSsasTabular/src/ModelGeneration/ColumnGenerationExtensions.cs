/*
 * Resolves the column names on both sides of a cube relationship against a pipeline table schema
 * and joins multi-column keys into one comma-separated name. It also decides which columns go into
 * the tabular model. A column is kept when it has enabled analytics or takes part in a
 * relationship or a sort order, so key and sort columns are kept even when their own analytics are
 * off.
 */
using System.Collections.Generic;

using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;

using Pelvazo.Collections;
using System.Linq;

namespace ObmeDor.Ssas.Tabular.ModelGeneration
{
    public static class ColumnGenerationExtensions
    {
        /// <summary>
        /// Looks up the foreign-key side of the mapping in the source schema. If the schema has no
        /// column for that id, the null-conditional gives null instead of throwing.
        /// </summary>
        public static Maybe<string> LocalColumnName(this ICubeRelationshipMapping mapping, IPipelineTableSchema fromPipelineSchema)
        {
            return fromPipelineSchema[mapping.ForeignKey.ColumnId]?.Name.Display.Value;
        }

        /// <summary>
        /// Same lookup as LocalColumnName, but for the primary-key side in the target schema.
        /// </summary>
        public static Maybe<string> RemoteColumnName(this ICubeRelationshipMapping mapping, IPipelineTableSchema toPipelineSchema)
        {
            return toPipelineSchema[mapping.PrimaryKey.ColumnId]?.Name.Display.Value;
        }

        /// <summary>
        /// The conditions are tried in order and stop at the first true one, so the cheap flag
        /// check runs before the scans over relationships and column analytics.
        /// </summary>
        public static bool IsColumnForTabular(this IColumnWithAnalytics column, IPipeline pipeline, IEnumerable<ICubeRelationship> incomingRelationships)
        {
            return AreAnyAnalyticsEnabled(column.AttributeAnalytics, column.MeasureAnalytics) || IsColumnInOutgoingRelationship(column, pipeline) ||
                   IsColumnInIncomingRelationship(column, incomingRelationships) || IsSortByColumn(column, pipeline);
        }

        /// <summary>
        /// Scans every column's analytics. Only enabled attributes count, and an attribute with no
        /// order-by column gives null, which never equals the id.
        /// </summary>
        public static bool IsSortByColumn(IColumnWithAnalytics column, IPipeline pipeline)
        {
            return pipeline.Analytics.ColumnAnalytics.Values.Any(c => c.AttributeAnalytics.Enabled && c.AttributeAnalytics.OrderByAttribute?.ColumnId == column.Id);
        }

        /// <summary>
        /// Matches the primary-key side of every mapping of every incoming relationship. Unlike the
        /// outgoing check, the relationships are not filtered.
        /// </summary>
        private static bool IsColumnInIncomingRelationship(IColumnWithAnalytics column, IEnumerable<ICubeRelationship> incomingRelationships)
        {
            return incomingRelationships.SelectMany(r => r.Mappings).Select(m => m.PrimaryKey).Any(c => c.ColumnId == column.Id);
        }

        /// <summary>
        /// Only relationships that pass IsRelationshipForTabular are considered, and only their
        /// foreign-key side is matched.
        /// </summary>
        private static bool IsColumnInOutgoingRelationship(IColumnWithAnalytics column, IPipeline pipeline)
        {
            return pipeline.CubeRelationships.Where(r => r.IsRelationshipForTabular(pipeline)).SelectMany(r => r.Mappings).Select(m => m.ForeignKey).Any(c => c.ColumnId == column.Id);
        }

        private static bool AreAnyAnalyticsEnabled(IAttributeAnalytics attribute, IMeasureAnalytics measure)
        {
            return attribute.Enabled || measure.Enabled;
        }

        /// <summary>
        /// The column lookups are deferred and run inside ToList, so an unresolved column throws
        /// from this call.
        /// </summary>
        public static string GetLocalCompositeColumnNameFromRelationship(this ICubeRelationship relationship, IPipelineTableSchema fromSchema)
        {
            return GetCompositeColumnName(relationship.GetLocalColumns(fromSchema).ToList());
        }

        public static string GetRemoteCompositeColumnNameFromRelationship(this ICubeRelationship relationship, IPipelineTableSchema toSchema)
        {
            return GetCompositeColumnName(relationship.GetRemoteColumns(toSchema).ToList());
        }

        /// <summary>
        /// Joins with a bare comma, e.g. ["OrderId", "LineNo"] gives "OrderId,LineNo". An empty
        /// list gives an empty string.
        /// </summary>
        public static string GetCompositeColumnName(IReadOnlyList<string> columns)
        {
            return string.Join(",", columns);
        }

        /// <summary>
        /// Lazy: each mapping is resolved only when enumerated. A mapping whose name is absent
        /// reaches OrThrow with a CubePublishingException naming the relationship.
        /// </summary>
        public static IEnumerable<string> GetRemoteColumns(this ICubeRelationship incomingRelationship, IPipelineTableSchema schema)
        {
            return incomingRelationship.Mappings.Select(m=>m.RemoteColumnName(schema).OrThrow(new CubePublishingException($"Columns missing for relationship: {incomingRelationship.Name}")));
        }

        /// <summary>
        /// Counterpart of GetRemoteColumns for the foreign-key side, with the same failure on an
        /// unresolved column.
        /// </summary>
        public static IEnumerable<string> GetLocalColumns(this ICubeRelationship outgoingRelationship, IPipelineTableSchema schema)
        {
            return outgoingRelationship.Mappings.Select(m => m.LocalColumnName(schema).OrThrow(new CubePublishingException($"Columns missing for relationship: {outgoingRelationship.Name}")));
        }

    }
}
