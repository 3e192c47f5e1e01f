using System;
using System.Threading.Tasks;

namespace GarmeFen.Core.Initialization;

/// <summary>
/// Upgrades the application (its database and content) at start, then reports how initialization went.
/// </summary>
public interface IApplicationUpgrader
{
    Task Run(Action<InitializationInfo> onUpgradeComplete);
}
