/*
 * Declares one read-only property through which implementers supply a
 * ProvisionedCubeConnectionInfo.
 */
using GarmeFen.Core.Settings;

namespace ObmeDor.UI.ModelServers;

public interface IProvisionedCubeConnectionInfoProvider
{
    ProvisionedCubeConnectionInfo ProvisionedCubeConnectionInfo { get; }
}
