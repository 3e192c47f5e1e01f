namespace ObmeDor.Core.DomainModel.Merge
{
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

using System.Collections.Immutable;

public class AdditionalPipeline : IAdditionalPipeline
{
    /// <summary>
    /// Both dictionaries are keyed by base pipeline column id; the value holds the matching
    /// additional pipeline column and its display name.
    /// </summary>
    public AdditionalPipeline(IModelPipelineReferenceState pipeline, ImmutableDictionary<ColumnId, (ColumnId AdditionalColumn, DisplayName DisplayName)> matchColumnMappings, ImmutableDictionary<ColumnId, (ColumnId AdditionalColumn, DisplayName DisplayName)> mappedColumnMappings)
    {
        Pipeline = pipeline;
        MatchColumnMappings = matchColumnMappings;
        MappedColumnMappings = mappedColumnMappings;
    }

    /// <summary>
    ///   Specifies a reference to the pipeline to merge into the pipeline this object belongs to.
    /// </summary>
    public IModelPipelineReferenceState Pipeline { get; }

    /// <summary>
    ///   Column mapping for the match columns specified in <see cref="IMergeState" />. Maps the base pipeline column id to the
    ///   additional pipeline column id.
    /// </summary>
    public ImmutableDictionary<ColumnId, (ColumnId AdditionalColumn, DisplayName DisplayName)> MatchColumnMappings { get; }

    /// <summary>
    ///   Column mapping for the mapped columns specified in <see cref="IMergeState" />. Maps the base pipeline column id to the
    ///   additional pipeline column id.
    /// </summary>
    public ImmutableDictionary<ColumnId, (ColumnId AdditionalColumn, DisplayName DisplayName)> MappedColumnMappings { get; }
}
}
