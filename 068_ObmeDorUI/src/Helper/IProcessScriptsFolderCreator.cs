namespace ObmeDor.UI.Helper;

/// <summary>
/// Creates (or finds) the model's process scripts folder. Written from its callers
/// (ProcessScriptCreator calls CreateFolder; ProcessScriptsFolderCreator implements it).
/// </summary>
public interface IProcessScriptsFolderCreator : ISpecificModelFolderCreator
{
}
