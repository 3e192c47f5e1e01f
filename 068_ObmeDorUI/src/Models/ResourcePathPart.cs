/*
 * Exposes a resource's id and default-culture name as one part of a path.
 */
namespace ObmeDor.UI.Models;

using System;
using GarmeFen.Core.Resources;

public class ResourcePathPart
{
    private readonly Resource resource;

    public ResourcePathPart(Resource resource)
    {
        this.resource = resource;
    }

    public Guid Id => resource.Id;

    public string Name => resource.Name.DefaultCultureValue;
}
