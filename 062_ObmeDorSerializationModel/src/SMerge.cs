/*
 * Describes a merge as settable data: a target pipeline, additional pipelines, and pairs linking
 * an additional pipeline column to a primary column name.
 */
namespace ObmeDor.SerializationModel
{
    public class SMerge
    {
        public SModelPipelineReference MergeTarget { get; set; }
        public System.Collections.Generic.List<SAdditionalPipeline> AdditionalPipelines { get; set; } = new System.Collections.Generic.List<SAdditionalPipeline>();
        /// <summary>
        /// Unlike MappedColumns, this starts null until assigned.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<(SColumnId additionalPipelineColumn, string primaryPipelineColumnName)> MatchColumns { get; set; }
        public System.Collections.Generic.IReadOnlyList<(SColumnId additionalPipelineColumn, string primaryPipelineColumnName)> MappedColumns { get; set; } = new System.Collections.Generic.List<(SColumnId, string)>();
    }
}
