/*
 * Wraps a named-set dimension filter for display. Unlike the cube-member wrapper, its Name is
 * simply the filter's FriendlyName.
 */
using ObmeDor.Core.Security;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Models.Role
{
    public class ModelRoleDimensionPermissionNamedSetFilterViewModel : ModelRoleDimensionPermissionFilterMemberViewModel
    {
        private readonly ModelRoleDimensionPermissionNamedSetFilter _filterMember;

        public ModelRoleDimensionPermissionNamedSetFilterViewModel(ModelRoleDimensionPermissionNamedSetFilter filterMember) : base(filterMember)
        {
            _filterMember = filterMember;
        }

        public override string Name => _filterMember.FriendlyName;

        /// <summary>
        /// Enum ToString yields the member's name, "NamedSet", as the type label.
        /// </summary>
        public override string MemberType => FilterMemberType.NamedSet.ToString();
    }
}
