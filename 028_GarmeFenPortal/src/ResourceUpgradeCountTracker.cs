/*
 * Counts one organization's resources upgraded and resources to upgrade, and sends a progress
 * message prefixed with the organization name to the progress tracker after every change. Both
 * increments take the same lock, so each count change and its report happen together.
 */
using GarmeFen.Core.Initialization;
using Pelvazo.Text;

namespace GarmeFen.Portal;

public class ResourceUpgradeCountTracker : IResourceUpgradeCountTracker
{
  private readonly IApplicationUpgradeProgressTracker _progressTracker;
  private readonly string _organizationName;
  private int _numberOfResourcesToUpgrade;
  private int _numberOfResourcesUpgraded;
  private readonly object _upgradeCountMutex = new();

  public ResourceUpgradeCountTracker(IApplicationUpgradeProgressTracker progressTracker, string organizationName, int numberOfResourcesToUpgrade)
  {
    _progressTracker         = progressTracker;
    _organizationName        = organizationName;
    _numberOfResourcesToUpgrade = numberOfResourcesToUpgrade;
    // Reports the starting state, e.g. 0 of 12, before any increment.
    UpdateUpgradeProgress();
  }

  public void IncrementNumberOfResourcesUpgraded()
  {
    lock (_upgradeCountMutex)
    {
      _numberOfResourcesUpgraded++;
      UpdateUpgradeProgress();
    }
  }

  public void IncrementNumberOfResourcesToUpgrade()
  {
    lock (_upgradeCountMutex)
    {
        _numberOfResourcesToUpgrade++;
        UpdateUpgradeProgress();
    }
  }

  private void UpdateUpgradeProgress() => _progressTracker.Update($"{_organizationName}: {Pages.Diagnostics.DiagnosticText.Message_ResourcesUpgradedProgress.FormatWith(_numberOfResourcesUpgraded, _numberOfResourcesToUpgrade)}" );
}
