/*
 * Wraps a cube-member dimension filter for display. The base class supplies Id and FriendlyName,
 * and this class supplies its own Name and type label.
 */
using ObmeDor.Core.Security;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Models.Role
{
    public class ModelRoleDimensionPermissionCubeMemberFilterViewModel : ModelRoleDimensionPermissionFilterMemberViewModel
    {
        private readonly ModelRoleDimensionPermissionCubeMemberFilter _filterMember;

        public ModelRoleDimensionPermissionCubeMemberFilterViewModel(ModelRoleDimensionPermissionCubeMemberFilter filterMember) : base(filterMember)
        {
            _filterMember = filterMember;
        }

        /// <summary>
        /// Name comes from the member's unique name run through UniqueNameHelper.TrimToName, not
        /// from FriendlyName.
        /// </summary>
        public override string Name => UniqueNameHelper.TrimToName(_filterMember.UniqueName);

        public override string MemberType => FilterMemberType.Member.ToString();
    }
}
