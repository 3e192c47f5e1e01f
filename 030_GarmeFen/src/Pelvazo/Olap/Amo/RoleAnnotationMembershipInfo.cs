/*
 * Records a role's name, its members, and whether it has any dynamically permitted dimensions, and
 * answers whether a user belongs to the role.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Olap.Amo
{
    public class RoleAnnotationMembershipInfo : IRoleAnnotationMembershipInfo
    {
        private readonly string _name;
        private readonly bool _includesEveryone;
        private readonly IEnumerable<string> _users;
        private readonly bool _hasDynamicPermissions;

        public RoleAnnotationMembershipInfo(string name,
                                            bool includesEveryone,
                                            IEnumerable<string> users,
                                            IEnumerable<string> dimensionsWithDynamicPermissions)
        {
            _name = name;
            _includesEveryone = includesEveryone;
            _users = users;

            // Only the yes-or-no answer is kept; the dimension list itself is not stored.
            _hasDynamicPermissions = dimensionsWithDynamicPermissions.Any();
        }

        public string Name => _name;

        public bool HasDynamicPermissions => _hasDynamicPermissions;

        /// <summary>
        /// A role that includes everyone matches any name. Otherwise names compare ignoring case,
        /// so "X" matches "x", and the users sequence is enumerated again on each call.
        /// </summary>
        public bool HasUser(string userName) => _includesEveryone || _users.Contains(userName, StringComparer.OrdinalIgnoreCase);
    }
}
