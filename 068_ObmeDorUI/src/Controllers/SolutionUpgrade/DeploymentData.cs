/*
 * Pairs deployment info with a deployment state as an immutable value; WithState builds a new
 * instance that changes only the state.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
  public class DeploymentData
  {
    public DeploymentData
      ( DeploymentInfo info
      , ISolutionUpgradeDeploymentState state
      )
    {
      // A null info falls back to a blank one, while a null state throws.
      Info = info ?? DeploymentInfo.CreateBlank();
      State = state ?? throw new ArgumentNullException(nameof(state));
    }

    public DeploymentInfo                Info  { get; }
    public ISolutionUpgradeDeploymentState State { get; }

    public DeploymentData WithState(ISolutionUpgradeDeploymentState newState)
    {
      return new DeploymentData(Info, newState);
    }
  }
}
