/*
 * Base view models that read and write a resource's default-culture name and description directly
 * on the wrapped resource. The generic subclass also keeps the resource as a typed field for
 * derived classes.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public abstract class ResourceViewModel(Resource resource)
{
    public virtual string Name
    {
        get => resource.Name.DefaultCultureValue;
        set => resource.Name.SetDefaultCultureValue(value);
    }

    public virtual string Description
    {
        get => resource.Description.DefaultCultureValue;
        set => resource.Description.SetDefaultCultureValue(value);
    }
}

public abstract class ResourceViewModel<T>(T resource) : ResourceViewModel(resource) where T : Resource
{
    protected readonly T Resource = resource;
}
