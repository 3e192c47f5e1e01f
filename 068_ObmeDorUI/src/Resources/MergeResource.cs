/*
 * Defines the merge resource, which stores IMergeState through a shared JSON serializer, can
 * produce a published copy, reports the pipelines and models it refers to, and builds client
 * events when it is saved or deleted. MergeResourcePointersProvider holds the pointer logic, so
 * MergeResource and PublishedMergeResource report the same references for the same data. Both
 * event classes carry the merge id and the id of an ancestor solution folder, which is looked up
 * again each time an event is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo(typeof(MergeResourceTypeInfo))]
    public class MergeResource : ModellerResource<IMergeState>,
        IPublishableResource,
        ISendCustomEvents
    {
        protected override IJsonDataSerializer<IMergeState> JsonDataSerializer =>
            MergeJsonDataSerializer.Instance;

        /// <summary>
        /// Delegates to PublishedMergeResource, which builds the published copy from this resource
        /// and the given tags provider.
        /// </summary>
        public IPublishedResource CreatePublishedResource(IResourceTagsProvider tagsProvider)
        {
            return PublishedMergeResource.CreatePublishedResource(this, tagsProvider);
        }

        public override System.Collections.Generic.IEnumerable<IResourcePointer> GetResourcePointers()
        {
            var resourcePointersProvider = new MergeResourcePointersProvider();
            return resourcePointersProvider.GetResourcePointers(Data);
        }

        public IClientEvent SavedEvent()
        {
            // Select maps the lookup result to the folder's id and OrNullable turns it into a
            // Guid?, so a merge with no SolutionFolderResource ancestor yields an event whose
            // folder id is null; DeletedEvent does the same lookup.
            var solutionFolder = Helper.ResourceHelper.FindResourceInAncestors<SolutionFolderResource>(this,
                GarmeFen.Core.Resources.InsecureResourceService.Static);
            return new MergeSavedEvent(this.Id, solutionFolder.Select(m => m.Id).OrNullable());
        }

        public IClientEvent DeletedEvent()
        {
            var solutionFolder = Helper.ResourceHelper.FindResourceInAncestors<SolutionFolderResource>(this,
                GarmeFen.Core.Resources.InsecureResourceService.Static);
            return new MergeDeletedEvent(this.Id, solutionFolder.Select(m => m.Id).OrNullable());
        }
    }

    [UsedInTypeScript]
    public class MergeSavedEvent : IClientEvent
    {
        public MergeSavedEvent(Guid resourceId, Guid? solutionFolderResourceId)
        {
            ResourceId = resourceId;
            SolutionFolderResourceId = solutionFolderResourceId;
        }

        public Guid ResourceId { get; }

        public Guid? SolutionFolderResourceId { get; }
    }

    [UsedInTypeScript]
    public class MergeDeletedEvent : IClientEvent
    {
        public MergeDeletedEvent(Guid resourceId, Guid? solutionFolderResourceId)
        {
            ResourceId = resourceId;
            SolutionFolderResourceId = solutionFolderResourceId;
        }

        public Guid ResourceId { get; }

        public Guid? SolutionFolderResourceId { get; }
    }

    public class MergeResourcePointersProvider
    {
        public IEnumerable<IResourcePointer> GetResourcePointers(IMergeState mergeState)
        {
            // NotNull drops additional pipelines whose PipelineReference is null, and the merge
            // target's pipeline reference is appended after them.
            var pipelineResourcePointers = mergeState.AdditionalPipelines
                .Select(d => d.Pipeline.PipelineReference)
                .NotNull()
                .Concat(mergeState.MergeTarget.PipelineReference.ToEnumerable());

            // Model references are not null-filtered, and the target's model reference again comes
            // last.
            var modelResourcePointers =
                mergeState.AdditionalPipelines.Select(d => d.Pipeline.ModelReference)
                    .Concat(mergeState.MergeTarget.ModelReference.ToEnumerable());

            // Pipeline pointers come before model pointers, and the explicit type argument lets
            // the two sequences join as IResourcePointer; the Select projections run only when the
            // caller enumerates.
            return pipelineResourcePointers.Concat<IResourcePointer>(modelResourcePointers);
        }
    }
}
