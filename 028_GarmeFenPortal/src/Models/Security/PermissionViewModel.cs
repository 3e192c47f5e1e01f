using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Security;

/// <summary>
/// A folder permission action as the resource security dialog lists it (built by
/// ResourceSecurityController from a FolderPermissionActionDisplay).
/// </summary>
[UsedInTypeScript]
public class PermissionViewModel
{
    public string Id { get; }
    public string Name { get; }
    public string Description { get; }

    public PermissionViewModel(string id, string name, string description)
    {
        Id = id;
        Name = name;
        Description = description;
    }
}
