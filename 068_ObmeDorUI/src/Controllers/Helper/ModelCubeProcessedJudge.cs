/*
 * Reports whether the model's cube has been processed, giving null instead of throwing when that
 * can't be determined.
 */
using System;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.CubeClient;

namespace ObmeDor.UI.Controllers.Helper;

public class ModelCubeProcessedJudge : IModelCubeProcessedJudge
{
    private readonly IReadOnlyModel _model;
    private readonly ICubeConnectionProvider _cubeConnectionProvider;

    public ModelCubeProcessedJudge(IReadOnlyModel model, ICubeConnectionProvider cubeConnectionProvider)
    {
        _model = model;
        _cubeConnectionProvider = cubeConnectionProvider;
    }

    public bool? IsProcessed()
    {
        try
        {
            // The command executor is disposed when the method leaves, whether it returns or
            // throws.
            using var commandExecutor = _cubeConnectionProvider.CreateCommandExecutor(_model);
            return commandExecutor.IsProcessed();
        }
        catch (ModelServers.ModelServerNotFoundException)
        {
            return null;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
