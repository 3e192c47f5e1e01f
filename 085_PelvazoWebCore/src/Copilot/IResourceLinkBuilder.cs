/*
 * Builds link strings to a resource by id or properties, and to a temporary resource named by a
 * key.
 */
using System;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Copilot
{
    public interface IResourceLinkBuilder
    {
        string ResourceLink(Guid resourceId);
        string ResourceLink(ResourceProperties resourceProperties);
        string TemporaryResource(string resourceKey, ResourceProperties resourceProperties);
    }
}
