/*
 * Removes one match column, keyed by PrimaryColumnId, from the merge state and from every
 * additional pipeline's match-column mappings. UpdatedState rebuilds each pipeline with that key
 * removed from its MatchColumnMappings and keeps its mapped mappings. It then builds a new
 * MergeState whose match columns leave out that column, while mapped columns pass through
 * unchanged.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UICommon.Commands;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class MergeRemovePrimaryColumnCommand : ICommand
{
    private MergeResource MergeResource { get; }

    public MergeRemovePrimaryColumnCommand(MergeResource mergeResource)
    {
        MergeResource = mergeResource;
    }
    public ColumnId PrimaryColumnId { get; set; }

    public void Execute()
    {
        MergeResource.Data = UpdatedState(MergeResource.Data);
    }

    private IMergeState UpdatedState(IMergeState m)
    {
        // This Select is lazy: the pipelines are built only when ToList runs inside the MergeState
        // constructor call.
        var additionalP1PipelinesUpdated = m.AdditionalPipelines.Select(p => new AdditionalPipeline(p.Pipeline, PrimaryColumnRemoved(p, PrimaryColumnId), p.MappedColumnMappings));
        return new MergeState(
            m.MergeTarget,
            additionalP1PipelinesUpdated.ToList(),
            m.MatchColumns.Where(c => c.Item1.Value != (string)PrimaryColumnId).ToList(),
            m.MappedColumns
        );
    }

    /// <summary>
    /// ImmutableDictionary.Remove returns a new dictionary without the key, or the same instance
    /// when the key is absent, so pipelines that never mapped this column keep identical mappings.
    /// </summary>
    private static ImmutableDictionary<ColumnId, (ColumnId, DisplayName)> PrimaryColumnRemoved(IAdditionalPipeline additionalPipeline, ColumnId primaryColumn)
    {
        return additionalPipeline.MatchColumnMappings.Remove(primaryColumn);
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
