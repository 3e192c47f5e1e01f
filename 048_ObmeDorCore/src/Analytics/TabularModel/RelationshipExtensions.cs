/*
 * Decides which cube relationships reach the tabular model, and names role-playing tables and
 * relationships. A relationship counts for tabular only when its target resolves to a tabular
 * pipeline outside TrackChanges mode, it has mappings, and it is valid for the source pipeline's
 * schema. ConsiderRelationship also requires the relationship to be active.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics.TabularModel
{
    public static class RelationshipExtensions
    {
        public static bool ConsiderRelationship(this ICubeRelationship relationship, IPipeline pipeline)
        {
            return relationship.IsRelationshipForTabular(pipeline) && relationship.IsActive;
        }

        public static bool IsRolePlayingRelationship(this IRelationship relationship)
        {
            var primaryKeyPipeline = relationship.ResolvePrimaryKey();

            if (primaryKeyPipeline is null)
            {
                return false;
            }

            return !relationship.IsDefaultRelationship;
        }

        public static string GetRelationshipQualifiedName(this IRelationship relationship, IPipeline fromPipeline, IPipeline toPipeline)
        {
            // Example: relationship Customer, from a pipeline whose tabular table name is Sales to
            // one named Client, gives "Customer_Sales_Client".
            return $"{relationship.Name.Value}_{fromPipeline.GetTabularTableName()}_{toPipeline.GetTabularTableName()}";
        }

        /// <summary>
        /// A default relationship gets the qualified name built against its resolved target, so
        /// defaults to one target from different sources differ by source table name. A non-default
        /// relationship uses its own name.
        /// </summary>
        public static string GetRolePlayingTableName(this IRelationship relationship, IPipeline fromPipeline)
        {
            if (relationship.IsDefaultRelationship)
            {
                return relationship.GetRelationshipQualifiedName(fromPipeline, relationship.ResolvePrimaryKey());
            }

            return relationship.Name.Value;
        }

        public static bool IsRelationshipForTabular(this ICubeRelationship relationship, IPipeline fromPipeline)
        {
            var toPipeline = relationship.ResolvePrimaryKey();

            if (toPipeline is null)
            {
                return false;
            }

            var isTable = toPipeline.IsPipelineForTabular();

            var hasMappings = relationship.Mappings.Any();
            
            var validForSchema = relationship.IsRelationshipValidForSchema(fromPipeline.Schema);

            return isTable && toPipeline.MaterializationMode != PipelineMaterializationMode.TrackChanges && hasMappings && validForSchema;
        }

        public static bool ShouldGenerateRolePlayingRelationship(this ICubeRelationship relationship, IPipeline fromPipeline)
        {
            // && binds tighter than ||, so a duplicate relationship qualifies even when it is
            // inactive.
            return relationship.IsActive && relationship.IsRolePlayingRelationship() || relationship.RelationshipIsDuplicate(fromPipeline);
        }

        private static bool RelationshipIsDuplicate(this IRelationship relationship, IPipeline fromPipeline)
        {
            if (relationship.IsDefaultRelationship)
            {
                return false;
            }

            // When the relationship belongs to fromPipeline it matches itself. A count above one
            // therefore means another relationship shares its target and has local and remote
            // column IDs that AreEquivalent accepts.
            var count = fromPipeline.CubeRelationships.Count(r =>
            {
                if (!Equals(r.PrimaryKeyReference, relationship.PrimaryKeyReference))
                {
                    return false;
                }

                if (!r.LocalColumns().AreEquivalent(relationship.LocalColumns(), (a, b) => a.ColumnId == b.ColumnId))
                {
                    return false;
                }

                if (!r.RemoteColumns().AreEquivalent(relationship.RemoteColumns(), (a, b) => a.ColumnId == b.ColumnId))
                {
                    return false;
                }

                return true;
            });

            return count > 1;
        }
    }
}
