/*
 * Declares how a cube process tester is created for a storage engine.
 */
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.UI.Controllers.Helper;

public interface IAnalysisServicesCubeProcessTesterFactory
{
    IAnalysisServicesCubeProcessTester Create(StorageEngine storageEngine);
}
