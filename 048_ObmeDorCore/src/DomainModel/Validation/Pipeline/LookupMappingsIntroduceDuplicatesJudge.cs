using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline {
    /// <summary>
    /// <para>
    /// For lookup relationships, the mapping columns must be based on the unique key of the referenced pipeline,
    /// otherwise the query optimizing rewrite will introduce duplicates in the final result-set.
    /// </para>
    /// <para>
    /// For details, see <see cref="IIsBasedOnPipelineKeysJudge.IsBasedOnPipelineKeys"/> and 
    /// <see cref="IIsBasedOnPipelineKeysJudge.IsBasedOnIndex"/> which define whether a column sequence is uniquely indexed.
    /// </para>
    /// </summary>
    [SingleInstance(As = new[] { typeof(ILookupMappingsIntroduceDuplicatesJudge) })]
    public class LookupMappingsIntroduceDuplicatesJudge : ILookupMappingsIntroduceDuplicatesJudge {
        IIsBasedOnPipelineKeysJudge isBasedOnPipelineKeysJudge;

        public LookupMappingsIntroduceDuplicatesJudge(IIsBasedOnPipelineKeysJudge isBasedOnPipelineKeys) {
            isBasedOnPipelineKeysJudge = isBasedOnPipelineKeys;
        }

        // An empty column list can still pass, but only if a qualifying index has no columns,
        // which BasedOnKeys rejects.
        public bool LookupMappingsIntroduceDuplicates(IPipeline referencedPipeline, IReadOnlyList<IRemoteColumnReference> remoteColumns) {
            return RelationshipIntroducesDuplicates(referencedPipeline, remoteColumns);
        }

        // For lookup relationships, the join condition is always the mapping columns of the relationship.
        // For a relationship to be allowed, the referenced pipeline must be guaranteed to be unique on
        // the mapping column sequence: that is, there's a matching unique index.
        bool RelationshipIntroducesDuplicates(IPipeline referencedPipeline, IReadOnlyList<IRemoteColumnReference> remoteColumns) {
            // Returns true when duplicates are possible; only table materialization can ever
            // answer false.
            switch(referencedPipeline.GetDerivedMaterializationMode()) {
                // Table-materialized pipelines simply need matching unique indexes
                case WarehouseMaterializationMode.Table: {
                    return !MappingColumnsAreUniquelyIndexed(referencedPipeline, remoteColumns);
                }
                // Views are never guaranteed to be unique, since they're simply view-definitions
                case WarehouseMaterializationMode.View: {
                    return true;
                }
                // Track-changes are a bit special, since their result are not identified by primary keys
                case WarehouseMaterializationMode.TrackChanges: {
                    return true;
                }
            }
            // Reached only for a materialization mode not handled above, so a newly added mode
            // fails loudly instead of being judged silently.
            throw new ArgumentOutOfRangeException("GetDerivedMaterializationMode");
        }

        bool MappingColumnsAreUniquelyIndexed(IPipeline referencedPipeline, IReadOnlyList<IRemoteColumnReference> remoteColumns) {
            // An index qualifies when all of its columns appear among the mapping columns; mapping
            // columns beyond the index are allowed, since a superset of a unique key is still
            // unique. One matching index is enough.
            return UniqueIndexes(referencedPipeline).Any(ix => isBasedOnPipelineKeysJudge.IsBasedOnIndex(ix, remoteColumns));
        }

        static IEnumerable<IUserPipelineIndex> UniqueIndexes(IPipeline pipeline) {
            // Disabled unique indexes are skipped because they give no uniqueness guarantee; with
            // no enabled unique index, table lookups always count as introducing duplicates.
            return pipeline.UserIndexes.Where(i => i.IsUnique && i.Enabled);
        }
    }
}
