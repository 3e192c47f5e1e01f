/*
 * Declares loading a resource for reading, or only its properties, by the resource's Guid.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
    public interface IGuidResourceLoader
    {
        Resource GetResourceForRead(Guid identifier);

        ResourceProperties GetResourceProperties(Guid identifier);
    }
}
