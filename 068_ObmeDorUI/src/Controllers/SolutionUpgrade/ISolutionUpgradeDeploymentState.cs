namespace ObmeDor.UI.Controllers.SolutionUpgrade;

/// <summary>
/// A stage of a solution deployment kept on the solution folder (Uninitialized, ImportInProgress,
/// UpgradeConfiguringNewModel, ReplaceOldSolution, CleanUpTempFolder, Complete: see
/// SolutionFolderStateExtensions.Match). A marker written from its implementers.
/// </summary>
public interface ISolutionUpgradeDeploymentState
{
}
