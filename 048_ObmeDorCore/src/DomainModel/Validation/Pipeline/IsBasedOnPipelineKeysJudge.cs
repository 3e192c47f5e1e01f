/*
 * Checks whether a set of mapped remote columns covers every key column of a pipeline, or every
 * column of an index, through one shared subset test.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline {
    [SingleInstance(As = new[] { typeof(IIsBasedOnPipelineKeysJudge) })]
    public class IsBasedOnPipelineKeysJudge : IIsBasedOnPipelineKeysJudge {
        public bool IsBasedOnPipelineKeys(IPipeline pipeline, IEnumerable<IRemoteColumnReference> mappingRemoteColumns) {
            return BasedOnKeys(mappingRemoteColumns, pipeline.Keys);
        }

        public bool IsBasedOnIndex(IPipelineIndex index, IEnumerable<IRemoteColumnReference> mappingRemoteColumns) {
            return BasedOnKeys(mappingRemoteColumns, index.Columns.Select(c => c.Column.ColumnId).ToArray());
        }

        static bool BasedOnKeys(IEnumerable<IRemoteColumnReference> mappingRemoteColumns, IReadOnlyList<ColumnId> keys) {
            // Empty keys yield false, so a pipeline or index without key columns never counts as
            // covered.
            if(keys.None()) {
                return false;
            }
            var keysSet = new HashSet<ColumnId>(keys);
            // Extra mapping columns are allowed: keys {A,B} with mappings {A,B,C} gives true,
            // while mappings {A} gives false.
            return keysSet.IsSubsetOf(mappingRemoteColumns.Select(c => c.ColumnId));
        }
    }
}
