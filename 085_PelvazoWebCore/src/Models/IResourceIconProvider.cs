/*
 * Gives an icon class string, icon URL or IconName for a resource, each from either its properties
 * or its resource type.
 */
using System;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Models 
{
    public interface IResourceIconProvider 
    {
        string GetIconClass(ResourceProperties resourceProperties);
        string GetIconClass(Type resourceType);
        string GetIconUrl(ResourceProperties resourceProperties);
        string GetIconUrl(Type resourceType);
        IconName GetIconName(ResourceProperties resourceProperties);
        IconName GetIconName(Type resourceType);
    }
}
