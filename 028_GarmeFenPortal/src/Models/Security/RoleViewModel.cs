using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Security;

/// <summary>
/// A role offered in a policy on the users-and-groups page (UsersAndGroupsController.
/// CreateRoleViewModel): its id, localized name and whether it may be assigned.
/// </summary>
[UsedInTypeScript]
public class RoleViewModel
{
    public string Id { get; }
    public string Name { get; }
    public bool Assignable { get; }

    public RoleViewModel(string id, string name, bool assignable)
    {
        Id = id;
        Name = name;
        Assignable = assignable;
    }
}
