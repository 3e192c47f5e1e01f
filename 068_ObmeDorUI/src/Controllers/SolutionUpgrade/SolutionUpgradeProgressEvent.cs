/*
 * Client event carrying one progress value; the deployment data store broadcasts it on each save.
 */
#nullable enable
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

[UsedInTypeScript]
public class SolutionUpgradeProgressEvent : IClientEvent
{
  public SolutionUpgradeProgressEvent(SolutionUpgradeProgress progress)
  {
    Progress = progress;
  }

  public SolutionUpgradeProgress Progress { get; }
}
