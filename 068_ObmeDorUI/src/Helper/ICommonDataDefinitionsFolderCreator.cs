namespace ObmeDor.UI.Helper;

/// <summary>
/// Creates (or finds) the model's common data definitions folder. Written from its callers
/// (ExportCommonPipelineDefinitionCommand calls CreateFolder; CommonDataDefinitionsFolderCreator implements it).
/// </summary>
public interface ICommonDataDefinitionsFolderCreator : ISpecificModelFolderCreator
{
}
