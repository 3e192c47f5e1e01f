/*
 * Presents one dimension's permissions within a model role. Scalar values are read straight from
 * the wrapped permissions, and each filter entry becomes a UI view model of the matching kind. A
 * filter is either a cube member or a named set, and Match picks the constructor for whichever
 * case the entry holds.
 */
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Models.Role;

public class ModelRoleDimensionPermissionsViewModel
{
    private readonly IModelRoleDimensionPermissions _dimensionPermissions;

    public ModelRoleDimensionPermissionsViewModel(IModelRoleDimensionPermissions dimensionPermissions)
    {
        _dimensionPermissions = dimensionPermissions;
    }

    public string Name => _dimensionPermissions.FriendlyName;

    public string CubeDimensionId => _dimensionPermissions.CubeDimensionId.Value;

    public bool FilterMeasures => _dimensionPermissions.FilterMeasures;

    /// <summary>
    /// The projection is lazy, so the sequence is rebuilt from the current filters each time it is
    /// enumerated.
    /// </summary>
    public IEnumerable<ModelRoleDimensionPermissionFilterMemberViewModel> FilterMembers =>
        _dimensionPermissions.FilterMembers.Select(CreateFilterMemberViewModel);

    /// <summary>
    /// Null when the dimension permissions have no attribute.
    /// </summary>
    public string? AttributeName => _dimensionPermissions.Attribute?.FriendlyName;

    private static ModelRoleDimensionPermissionFilterMemberViewModel CreateFilterMemberViewModel(
        IModelRoleDimensionPermissionFilter filterMember)
    {
        return filterMember.Match<ModelRoleDimensionPermissionFilterMemberViewModel>(
            cubeMember: cubeMember => new ModelRoleDimensionPermissionCubeMemberFilterViewModel(cubeMember),
            namedSet: namedSet => new ModelRoleDimensionPermissionNamedSetFilterViewModel(namedSet));
    }
}
