/*
 * Returns the tag strings for a resource's properties.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IResourceTagsProvider
    {
        IEnumerable<string> Tags(ResourceProperties resourceProperties);
    }
}
