/*
 * Abstract display base for a dimension permission filter: it keeps the filter, exposes its Id and
 * FriendlyName directly, and leaves Name and MemberType to each concrete filter kind.
 */
using System;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Models.Role
{
    public abstract class ModelRoleDimensionPermissionFilterMemberViewModel
    {
        private readonly IModelRoleDimensionPermissionFilter _filterMember;

        public abstract string Name { get; }

        public Guid Id => _filterMember.Id;

        public string FriendlyName => _filterMember.FriendlyName;

        protected ModelRoleDimensionPermissionFilterMemberViewModel(IModelRoleDimensionPermissionFilter filterMember)
        {
            _filterMember = filterMember;
        }

        public abstract string MemberType { get; }
    }
}
