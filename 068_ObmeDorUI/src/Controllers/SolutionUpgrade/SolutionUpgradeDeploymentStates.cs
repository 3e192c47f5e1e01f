namespace ObmeDor.UI.Controllers.SolutionUpgrade;

// The two deployment stages SolutionFolderState.cs's Match names but does not declare; written from
// their callers (new ImportInProgress(deploymentInfo), new Complete()) in the shape of their siblings.

public record ImportInProgress(DeploymentInfo DeploymentInfo) : ISolutionUpgradeDeploymentState;

public class Complete : ISolutionUpgradeDeploymentState
{
}
