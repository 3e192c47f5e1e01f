namespace GarmeFen.Core.Security
{
	public interface ITenantAdminInitializer
	{
		/// <summary>
		/// Adds the user only when no principal of the same identity type is already on the policy.
		/// </summary>
		void AddUserAsAdminIfIdentityTypeNotAlreadyOnPolicy(User user);

		/// <summary>Add a user as a tenant admin during install</summary>
		/// <param name="user">The user to add as a tenant admin.</param>
		void AddUserAsAdmin(User user, bool addIfInternal = false);
	}
}
