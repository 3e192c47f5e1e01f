using ObmeDor.Core.Actions;
using ObmeDor.Ssas.Common;

namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// Tests a tabular server connection for the rights to create cubes.
    /// </summary>
    public interface ITabularCubeServer
    {
        ActionResult TestCubeConnection(IAnalysisServicesServerConnectionInfo connectionInfo);
    }
}
