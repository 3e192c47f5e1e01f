using Pelvazo.Logging;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

/// <summary>
/// The outcome of a solution deployment or upgrade: a success, a success with a processing task, or
/// an error (see <see cref="SolutionUpgradeResponseExtensions"/>); each is logged by its content.
/// </summary>
public interface ISolutionUpgradeResponse : ILoggable
{
}
