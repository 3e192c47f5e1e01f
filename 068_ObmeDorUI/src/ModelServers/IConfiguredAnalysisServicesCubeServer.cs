using ObmeDor.Core.Analytics;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// An Analysis Services server the organization configured itself (no file held this interface; written from
    /// ConfiguredAnalysisServicesCubeServer, which implements it, ConfiguredCubeServerExtensions' Match/Switch, and
    /// the callers that read its ConnectionInfo, beside IConfiguredProvisionedAnalysisServicesCubeServer).
    /// </summary>
    public interface IConfiguredAnalysisServicesCubeServer : IConfiguredCubeServer, ICubeServer, IHasCubeServerConnectionInfo<AnalysisServicesServerConnectionInfo>
    {
    }
}
