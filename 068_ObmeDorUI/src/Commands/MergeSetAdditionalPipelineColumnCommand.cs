/*
 * For the one additional pipeline chosen by AdditionalPipelineId, this records which of its
 * columns (SelectedColumnId, SelectedColumnName) stands for the primary column PrimaryColumn.
 * UpdatedState returns pipelines with another resource id as they are and rebuilds the matching
 * one with new match mappings. The target, match columns and mapped columns carry over into a new
 * MergeState assigned to the resource.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class MergeSetAdditionalPipelineColumnCommand : ICommand
    {
        private MergeResource MergeResource { get; }

        public MergeSetAdditionalPipelineColumnCommand(MergeResource mergeResource)
        {
            MergeResource = mergeResource;
        }
        public ColumnId PrimaryColumn { get; set; }
        public ColumnId SelectedColumnId { get; set; }
        public DisplayName SelectedColumnName { get; set; }
        public Guid AdditionalPipelineId { get; set; }

        public void Execute()
        {
            MergeResource.Data = UpdatedState(MergeResource.Data);
        }

        private IMergeState UpdatedState(IMergeState mergeState)
        {
            var updatedAdditionalPipelines = mergeState.AdditionalPipelines.Select(p =>
            {
                // ResourceId is read without a null check, so every pipeline here needs a non-null
                // PipelineReference. If no id matches, the list is rebuilt with the same
                // pipelines.
                if (p.Pipeline.PipelineReference.ResourceId != AdditionalPipelineId)
                {
                    return p;
                }
                IAdditionalPipeline? updated;
                updated = UpdatedAdditionalPipeline(p);
                return updated;
            }).ToList();

            return new MergeState(
                mergeState.MergeTarget,
                updatedAdditionalPipelines,
                mergeState.MatchColumns,
                mergeState.MappedColumns);
        }

        /// <summary>
        /// SetItem adds the key or replaces its value: with {P: (x, X)} and the selection (y, Y),
        /// the result is {P: (y, Y)}. The other keys and the mapped-column mappings stay as they
        /// were.
        /// </summary>
        private AdditionalPipeline UpdatedAdditionalPipeline(IAdditionalPipeline additionalPipeline)
        {
            return new AdditionalPipeline(
                     additionalPipeline.Pipeline,
                     additionalPipeline.MatchColumnMappings.SetItem(PrimaryColumn, (SelectedColumnId, SelectedColumnName)),
                     additionalPipeline.MappedColumnMappings
                 );
        }

        public void Revert()
        {
            throw new NotImplementedException();
        }
    }
}
