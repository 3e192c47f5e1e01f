/*
 * Returns a resource's tags, listing tags inherited from dependents before its own tag list.
 * Results are cached per resource Id for the lifetime of this instance.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace ObmeDor.UI.Models.Pipeline {
    [InstancePerDependency]
    internal class ResourceTagsProvider : IResourceTagsProvider {
        readonly IDictionary<Guid, IEnumerable<string>> _resourceIdToTags;


        private ITagsInfoProvider _tagsHelper;
        public ResourceTagsProvider(ITagsInfoProvider tagsHelper) {
            _tagsHelper = tagsHelper;
            _resourceIdToTags = new Dictionary<Guid, IEnumerable<string>>();
        }

        public IEnumerable<string> Tags(ResourceProperties resourceProperties) {
            // The cache is keyed by Id alone, so a later call with the same Id gets the first
            // result back. Concat does not remove tags that appear in both lists.
            return _resourceIdToTags.GetOrCreateNew(resourceProperties.Id, () => GetTagsForResource(resourceProperties));
        }

        private IEnumerable<string> GetTagsForResource(ResourceProperties resourceProperties) {
            var inheritedTagsFromDependents = _tagsHelper.InheritedTags(resourceProperties).Select(ti => ti.Tag);
            return inheritedTagsFromDependents.Concat(resourceProperties.TagList);
        }
    }
}
