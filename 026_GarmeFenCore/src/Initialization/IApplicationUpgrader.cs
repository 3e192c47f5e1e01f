using System;
using System.Threading.Tasks;

namespace GarmeFen.Core.Initialization;

/// <summary>
/// Upgrades the application (database and content) to this build and reports the outcome through
/// the callback: upgrade complete with its report id, failed, or no upgrade needed. Written from
/// its users: TimedApplicationUpgrader (which wraps one and logs the upgrade's timing) and the
/// portal's StartupModule (which registers ApplicationUpgrader as one).
/// </summary>
public interface IApplicationUpgrader
{
    Task Run(Action<InitializationInfo> onUpgradeComplete);
}
