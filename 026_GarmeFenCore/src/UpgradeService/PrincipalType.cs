namespace GarmeFen.Core.UpgradeService
{
    /// <summary>
    /// Kind of security principal as the upgrade service names it: a user or a group.
    /// </summary>
    public enum PrincipalType
    {
        User,
        Group
    }
}
