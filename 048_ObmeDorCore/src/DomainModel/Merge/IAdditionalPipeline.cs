namespace ObmeDor.Core.DomainModel.Merge
{
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

using System.Collections.Immutable;

/// <summary>
/// One pipeline merged into the target, plus how its columns line up with the target's match and
/// mapped columns.
/// </summary>
public interface IAdditionalPipeline
{
    /// <summary>
    ///   Specifies a reference to the pipeline to merge into the pipeline this object belongs to.
    /// </summary>
    IModelPipelineReferenceState Pipeline { get; }

    /// <summary>
    ///   Column mapping for the match columns specified in <see cref="IMergeState" />. Maps the base pipeline column id to the
    ///   additional pipeline column id.
    /// </summary>
    ImmutableDictionary<ColumnId, (ColumnId AdditionalColumn, DisplayName DisplayName)> MatchColumnMappings { get; }

    /// <summary>
    ///   Column mapping for the mapped columns specified in <see cref="IMergeState" />. Maps the base pipeline column id to the
    ///   additional pipeline column id.
    /// </summary>
    ImmutableDictionary<ColumnId, (ColumnId AdditionalColumn, DisplayName DisplayName)> MappedColumnMappings { get; }
}
}
