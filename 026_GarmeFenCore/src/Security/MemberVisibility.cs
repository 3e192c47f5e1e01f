namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Which users and groups a member picker lists (028's SelectMembersPopup / UserGroupSearch): the organization's
    /// only, or the organization's only when the organization has a group filter (else the whole directory).
    /// Written from those callers.
    /// </summary>
    public enum MemberVisibility
    {
        Organization,
        OrganizationIfFiltered
    }
}
