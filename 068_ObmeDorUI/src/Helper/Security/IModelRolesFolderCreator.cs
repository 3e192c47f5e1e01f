namespace ObmeDor.UI.Helper.Security;

/// <summary>
/// Creates (or finds) the model's roles folder. Written from its callers (ModelRoleCreator calls
/// CreateFolder; ModelRolesFolderCreator implements it).
/// </summary>
public interface IModelRolesFolderCreator : ISpecificModelFolderCreator
{
}
