using Pelvazo.Collections;
using Pelvazo.Olap.Amo;
using Pelvazo.Utilities;

namespace GarmeFen.Resources.Olap.Annotations;

/// <summary>
/// Access rules and modules come from the one role matching the given name.
/// </summary>
public class SingleRoleModelAnnotationInfo : IUserModelAnnotationInfo
{
    [NotNull]
    private string      _defaultModuleName;
    [CanBeNull]
    private string      _roleName;
    [NotNull]
    private IWholeModelAnnotationInfo _modelInfo;

    public SingleRoleModelAnnotationInfo(
        [NotNull] string defaultModuleName,[CanBeNull] string roleName, [NotNull] IWholeModelAnnotationInfo modelInfo)
    {
        _defaultModuleName = defaultModuleName;
        _roleName = roleName;
        _modelInfo = modelInfo;
    }

    public bool HasAnnotations
    {
        get { return _modelInfo.HasAnnotations; }
    }

    public bool CanAccessDimension(string dimensionName)
    {
        // Safe yields false when the role is not found, so an unknown or null role name grants
        // nothing.
        return Role.Safe(r => r.CanAccessDimension(dimensionName));
    }

    public bool CanAccessMeasureGroup(string measureGroupName)
    {
        return Role.Safe(r => r.CanAccessMeasureGroup(measureGroupName));
    }

    public IEnumerable<IUserModuleAnnotationInfo> Modules
    {
        get
        {
            // An unknown role yields only the default module.
            return Role.Maybe()
                       .SelectMany(r => r.Modules)
                       .Select(CreateUserModule)
                       .Prepend(DefaultModule);
        }
    }
    
    private IRoleAnnotationInfo Role
    {
        // Looked up again on each access; with duplicate names the first role wins.
        get { return _modelInfo.AllRoles.FirstOrDefault(r => r.Name == _roleName); }
    }
    
    private IUserModuleAnnotationInfo DefaultModule {
        get { return new DefaultModuleAnnotationInfo(_defaultModuleName, this); }
    }

    private IUserModuleAnnotationInfo CreateUserModule(IModuleAnnotationInfo module)
    {
        return new UserModuleAnnotationInfo(module, this);
    }
}
