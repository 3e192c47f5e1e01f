using ObmeDor.Core.Warehouse;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    /// <summary>
    /// Checks that a cube can be published to the server and processed from the warehouse, using a throw-away test
    /// database.
    /// </summary>
    public interface ICubeProcessTester
    {
        void TestProcess(IAnalysisServicesServerConnectionInfo cubeConnectionInfo, IWarehouseServer warehouseServer, IWarehouseConnectionInfo warehouseConnectionInfo);
    }
}
