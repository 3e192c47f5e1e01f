using System;
using System.Collections.Generic;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Organization scope for groups, users, the root policy and the folder roots.
	/// </summary>
	public interface IOrganization
	{
		OrganizationId Id { get; }
		LocalizableString Name { get; }
		IEnumerable<Group> AllGroups { get; }
		IEnumerable<User> AllUsers { get; }
		/// <summary>
		/// Policy at the root of this organization's permission evaluation.
		/// </summary>
		PolicyId RootPolicyId { get; }

		/// <summary>
		/// The root folder that contains the per user personal folders.
		/// </summary>
		Guid PersonalFoldersId { get; }

		/// <summary>
		/// The root folder for public shared resources.
		/// </summary>
		Folder PublicFolder { get; }
	}
}
