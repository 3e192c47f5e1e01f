/*
 * Published form of a resource, with settable Id and modification time of the resource it came
 * from.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    public interface IPublishedResource
        : IResource, IPersistedObject
    {
        Guid SourceId { get; set; }
        DateTime SourceModified { get; set; }
    }
}
