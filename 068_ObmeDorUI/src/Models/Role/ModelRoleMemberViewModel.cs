using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Models.Role;

[SuppressMessage("ReSharper", "InconsistentNaming")]
public record ModelRoleMemberViewModel
{
    /// <summary>
    /// Copies the member's fields once, so later changes to the source member are not reflected in
    /// this record.
    /// </summary>
    public ModelRoleMemberViewModel(ModelRoleMember modelRoleMember)
    {
        MemberId = modelRoleMember.Id;
        Name = modelRoleMember.Name;
        FriendlyName = modelRoleMember.FriendlyName;
        // The member's Provider is exposed to the client under the name ProviderId.
        ProviderId = modelRoleMember.Provider;
    }

    /// <summary>
    /// The unique identifier for the member
    /// </summary>
    public Guid MemberId { get; }

    /// <summary>
    /// The name of the user or group
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Human readable name
    /// </summary>
    public string FriendlyName { get; }

    /// <summary>
    /// The user identity system that had issued the Id to the user or group.
    /// </summary>
    public string ProviderId { get; }
}
