/*
 * Exposes the id and name of one path part from resource properties. The name is read from
 * Name.Value rather than a culture-specific value.
 */
namespace ObmeDor.UI.Models;

using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

[UsedInTypeScript]
public class ResourcePathPartViewModel
{
    private readonly ResourceProperties resourceProperties;

    public ResourcePathPartViewModel(ResourceProperties resourceProperties)
    {
        this.resourceProperties = resourceProperties;
    }

    public Guid Id => resourceProperties.Id;

    public string Name => resourceProperties.Name.Value;
}
