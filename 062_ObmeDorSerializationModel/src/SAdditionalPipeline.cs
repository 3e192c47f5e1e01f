namespace ObmeDor.SerializationModel
{
    /// <summary>
    /// One extra pipeline in a merge. PrimaryColumnMappings has no initializer and stays null
    /// unless set, while AdditionalColumnMappings starts empty. Both are keyed by SColumnId, so
    /// each column id maps at most once per dictionary.
    /// </summary>
    public class SAdditionalPipeline
    {
        public SModelPipelineReference PipelineReference { get; set; }
        // Mapping PrimaryPipelineColumn in additional pipeline column & primary pipeline column name
        public System.Collections.Generic.IDictionary<SColumnId, (SColumnId additionalPipelineColumnId, string primaryPipelineColumnName)> PrimaryColumnMappings { get; set; }
        // Mapping Primary pipeline column not in additional pipeline and additional pipeline column
        public System.Collections.Generic.IDictionary<SColumnId, (SColumnId additionalPipelineColumnId, string primaryPipelineColumnName)> AdditionalColumnMappings { get; set; } = new System.Collections.Generic.Dictionary<SColumnId, (SColumnId, string)>();
    }
}
