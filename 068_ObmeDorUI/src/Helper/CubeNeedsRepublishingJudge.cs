/*
 * Decides whether the model's cube must be published again. Cheap local checks run first: is there
 * a model server with a cube, does its storage engine matter, and is the model warehouse-only. If
 * any of these fails the answer is false. Only then does it pass the work to a judge for the
 * specific cube server kind, along with the retry flag, logger and cancellation token. The model
 * server comes from IModelServerProvider, which resolves it lazily, so the first call here may
 * trigger that resolution.
 */
using System.Threading;
using Serilog;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.Core;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Tabular;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Helper;

public class CubeNeedsRepublishingJudge : ICubeNeedsRepublishingJudge
{
    private IModelServerProvider _modelServerProvider;
    private IWarehouseOnlyModelJudge _warehouseOnlyModelJudge;
    private IAnalysisServicesCubeNeedsRepublishingJudge _analysisServicesCubeNeedsRepublishingJudge;
    private IAzureAnalysisServicesCubeNeedsRepublishingJudge _azureAnalysisServicesCubeNeedsRepublishingJudge;

    public CubeNeedsRepublishingJudge(
        IModelServerProvider modelServerProvider,
        IWarehouseOnlyModelJudge warehouseOnlyModelJudge,
        IAnalysisServicesCubeNeedsRepublishingJudge analysisServicesCubeNeedsRepublishingJudge,
        IAzureAnalysisServicesCubeNeedsRepublishingJudge azureAnalysisServicesCubeNeedsRepublishingJudge)
    {
        _modelServerProvider = modelServerProvider;
        _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        _analysisServicesCubeNeedsRepublishingJudge = analysisServicesCubeNeedsRepublishingJudge;
        _azureAnalysisServicesCubeNeedsRepublishingJudge = azureAnalysisServicesCubeNeedsRepublishingJudge;
    }

    public bool NeedsRepublishing(IReadOnlyDatabaseOwner databaseOwner, bool retryOnTransientFailure, ILogger logger, CancellationToken cancellationToken)
    {
        // Null covers two cases: no model server was resolved, or the resolved server has no cube.
        // Either way nothing can need republishing.
        IConfiguredCubeServer cubeServer = _modelServerProvider.ModelServer
                                                               .Select(s => s.Cube)
                                                               .OrNull();
        if (cubeServer is null)
        {
            return false;
        }

        if (cubeServer.StorageEngine == StorageEngine.None)
        {
            return false;
        }

        // This comes after the storage-engine check, so a server-less or engine-less model returns
        // false without consulting the warehouse judge.
        if (_warehouseOnlyModelJudge.IsWarehouseOnly())
        {
            return false;
        }

        // Plain and provisioned Analysis Services share one judge and differ only in their
        // connection info. Azure Analysis Services has its own judge. The explicit no-cube-server
        // branch returns false, like the null check above.
        return cubeServer.Match(
            analysisServices
                => _analysisServicesCubeNeedsRepublishingJudge.NeedsRepublishing(analysisServices.ConnectionInfo, databaseOwner, retryOnTransientFailure, logger, cancellationToken),
            provisionedAnalysisServices
                => _analysisServicesCubeNeedsRepublishingJudge.NeedsRepublishing(provisionedAnalysisServices.ConnectionInfo, databaseOwner, retryOnTransientFailure, logger, cancellationToken),
            azureAnalysisServices
                => _azureAnalysisServicesCubeNeedsRepublishingJudge.NeedsRepublishing(azureAnalysisServices.ConnectionInfo, databaseOwner, retryOnTransientFailure, logger, cancellationToken),
            noCubeServer => false);
    }
}
