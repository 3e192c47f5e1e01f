/*
 * Starts publishing reporting calculations as background work scoped to the modeller view, handing
 * ProgressDispatchId directly to the runner. Revert does nothing.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Cube;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.ModelServers.DeployToCube;
using ObmeDor.UICore;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class PublishReportingCalculationsCommand : ICommand
{
    private readonly IModellerViewScopedBackgroundRunner _addPipelinesBackgroundRunner;

    public PublishReportingCalculationsCommand(IModellerViewScopedBackgroundRunner addPipelinesBackgroundRunner)
    {
        _addPipelinesBackgroundRunner = addPipelinesBackgroundRunner;
    }

    public string ProgressDispatchId { get; set; }

    public void Execute()
    {
        // The string type argument is the runner's input type, matching
        // PublishReportingCalculationsRunner's IBackgroundAction<string>.
        _addPipelinesBackgroundRunner.Run<PublishReportingCalculationsRunner, string>(ProgressDispatchId);
    }

    public void Revert()
    {
    }
}
