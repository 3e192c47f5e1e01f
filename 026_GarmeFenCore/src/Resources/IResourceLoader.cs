/*
 * Contravariant contract resolving an identifier to a Guid, a readable resource, or its
 * properties.
 */
using System;

namespace GarmeFen.Core.Resources;

public interface IResourceLoader<in T>
{
    Guid? ResolvePath(T identifier);
    Resource GetResourceForRead(T identifier);
    ResourceProperties GetResourceProperties(T identifier);
}
