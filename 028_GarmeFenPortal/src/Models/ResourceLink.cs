/*
 * Data for one link to a resource, built by ResourceLinkFactory; the iconName constructor argument
 * is stored in the Icon field.
 */
using System;

namespace GarmeFen.Portal.Models;

public class ResourceLink(
    Guid id,
    string resourceType,
    string name,
    string caption,
    bool applyFilters,
    string resourcePath,
    string? iconName,
    string iconClass
)
{
    public Guid Id = id;
    public string ResourceType = resourceType;
    public string Name = name;
    public string Caption = caption;
    public bool ApplyFilters = applyFilters;
    public string ResourcePath = resourcePath;
    public string? Icon = iconName;
    public string IconClass = iconClass;
}
