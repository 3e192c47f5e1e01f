/*
 * Removes every additional pipeline whose reference's resource id equals Id, and writes a new
 * MergeState back to the resource. The target, match columns and mapped columns are passed through
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class MergeRemoveAdditionalPipelineCommand : ICommand
{
    private MergeResource MergeResource { get; }

    public MergeRemoveAdditionalPipelineCommand(MergeResource mergeResource)
    {
        MergeResource = mergeResource;
    }

    public Guid Id { get; set; }

    public void Execute()
    {
        MergeResource.Data = new MergeState(
            MergeResource.Data.MergeTarget,           
            UpdatedAdditionalPipelines(MergeResource.Data.AdditionalPipelines),
            MergeResource.Data.MatchColumns, MergeResource.Data.MappedColumns);
    }

    private IReadOnlyList<IAdditionalPipeline> UpdatedAdditionalPipelines(
        IReadOnlyList<IAdditionalPipeline> currentPipelines)
    {
        // A null PipelineReference gives a null ResourceId, which never equals Id, so that
        // pipeline is kept. If nothing matches, the same pipelines come back in a new list.
        var updated = currentPipelines.Where(p => p.Pipeline.PipelineReference?.ResourceId != Id).ToList();
        return updated;
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
