using Pelvazo.Olap.Amo;

namespace GarmeFen.Resources.Olap.Annotations;

/// <summary>
/// Grants every dimension and measure group; modules come from all roles of the model.
/// </summary>
public class NoSecurityModelAnnotationInfo : IUserModelAnnotationInfo
{
    [NotNull]
    private string      _defaultModuleName;
    [NotNull]
    private IWholeModelAnnotationInfo _modelInfo;

    public NoSecurityModelAnnotationInfo([NotNull] string defaultModuleName, [NotNull] IWholeModelAnnotationInfo modelInfo)
    {
        _defaultModuleName = defaultModuleName;
        _modelInfo = modelInfo;
    }

    public bool CanAccessDimension(string dimensionName)
    {
        return true;
    }

    public bool CanAccessMeasureGroup(string measureGroupName)
    {
        return true;
    }

    public bool HasAnnotations
    {
        get { return _modelInfo.HasAnnotations; }
    }
    
    public IEnumerable<IUserModuleAnnotationInfo> Modules
    {
        get
        {
            // Modules shared by several roles appear once; the default module always comes first,
            // even when there are no roles.
            return _modelInfo.AllRoles
                             .SelectMany(r => r.Modules)
                             .Distinct()
                             .Select(CreateUserModule)
                             .Prepend(DefaultModule);
        }
    }
    
    private IUserModuleAnnotationInfo DefaultModule
    {
        // A new instance is built on every read.
        get { return new DefaultModuleAnnotationInfo(_defaultModuleName, this); }
    }

    private IUserModuleAnnotationInfo CreateUserModule(IModuleAnnotationInfo module)
    {
        return new UserModuleAnnotationInfo(module, this);
    }
}
