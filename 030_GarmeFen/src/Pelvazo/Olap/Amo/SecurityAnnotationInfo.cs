/*
 * Stores role memberships from a security annotation and chooses which roles apply to a query
 * user. The Null object stands for a model that has no security annotation.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Olap.Amo
{
	public class SecurityAnnotationInfo : ISecurityAnnotationInfo
	{
		private readonly IEnumerable<IRoleAnnotationMembershipInfo> _roles;

		public SecurityAnnotationInfo(IEnumerable<IRoleAnnotationMembershipInfo> roles)
		{
			_roles = roles;
		}

		public bool SecurityAnnotationExists => true;

		public IEnumerable<IRoleAnnotationMembershipInfo> UserRoles(QueryUser queryUser)
		{
			// Filters lazily on each enumeration, and support users receive every role.
			return _roles.Where(role => queryUser.IsSupportUser || role.HasUser(queryUser.UserName));
		}

		/// <summary>
		/// Reports no annotation and yields no roles for any user.
		/// </summary>
		public static readonly ISecurityAnnotationInfo Null = new NullSecurityAnnotationInfo();

		private sealed class NullSecurityAnnotationInfo : ISecurityAnnotationInfo
		{
			public bool SecurityAnnotationExists => false;

			public IEnumerable<IRoleAnnotationMembershipInfo> UserRoles(QueryUser queryUser)
			{
				yield break;
			}
		}
	}
}
