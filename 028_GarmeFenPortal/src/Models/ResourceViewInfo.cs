using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Models;

/// <summary>
/// Client provided information about how the UI should get to the view area for each
/// resource type. One of these for each different <see cref="GarmeFen.Core.Resources.Resource"/>.
/// </summary>
public class ResourceViewInfo<T> : IResourceViewInfo
where T : GarmeFen.Core.Resources.Resource
{
    /// <inheritdoc />
    /// <remarks>
    /// This comes from the <see cref="ResourceViewIndex"/>, looked up by the resource type name of
    /// <typeparamref name="T"/>.
    /// </remarks>
    public IEnumerable<string> ResourceStyleSheets =>
        ResourceViewIndex.Static[ResourceTypeManager.GetResourceTypeName(typeof(T))].
        ResourceStyleSheets;

    /// <inheritdoc />
    public virtual IEnumerable<string> PrintStyleSheets
    {
        // By default a resource type has no print style sheets; subclasses extend this empty
        // sequence.
        get { yield break; }
    }
}
