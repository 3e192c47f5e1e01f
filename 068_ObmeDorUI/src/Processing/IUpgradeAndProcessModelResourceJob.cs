using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Processing;

/// <summary>
/// Upgrades the solution and then does a bootstrapping process on the model using
/// the given ModelProcessConfiguration.
/// </summary>
public interface IUpgradeAndProcessModelResourceJob : IJob
{
    /// <summary>
    /// The upgrade runs first, then the bootstrapping process.
    /// </summary>
    SolutionUpgradeJob SolutionUpgradeJob { get; }

    BootstrappingProcessModelResourceJob BootstrappingProcessModelResourceJob { get; }
}
