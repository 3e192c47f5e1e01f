using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// What the signed-in user of the request may do.
    /// </summary>
    public static class CurrentUser
    {
        /// <summary>Whether the user holds the tenant right; none is required when the right is null.</summary>
        public static bool IsInRight(TenantPermissionAction? right) =>
            right is not { } action || SecurityService.CanPerform(action, User.CurrentUser);
    }
}
