/*
 * Starts model creation in the background for the given module names. Execute first stops view
 * state validation, then hands a CreateModelRunnerConfig to the view-scoped background runner,
 * which is told to run CreateModelRunner.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Validation;
using ObmeDor.UICore;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
[PersistsChanges]
public class CreateModelCommand : ICommand
{
    readonly IModellerViewScopedBackgroundRunner _createModelBackgroundRunner;
    readonly IViewStateValidationManager _viewStateValidationManager;

    public CreateModelCommand(
        IModellerViewScopedBackgroundRunner createModelBackgroundRunner,
        IViewStateValidationManager viewStateValidationManager)
    {
        _createModelBackgroundRunner = createModelBackgroundRunner;
        _viewStateValidationManager = viewStateValidationManager;
    }

    /// <summary>
    /// Passed unchanged through the config to InitializeModelProgressTask.
    /// </summary>
    public string DispatchId { get; set; }

    public string[] ModuleNames { get; set; }

    public void Execute()
    {
        // Validation is stopped before the run is started. Nothing in this command restarts it.
        _viewStateValidationManager.Stop();
        _createModelBackgroundRunner.Run<CreateModelRunner, CreateModelRunnerConfig>(new CreateModelRunnerConfig(ModuleNames, DispatchId));
    }

    public void Revert() { }
}
