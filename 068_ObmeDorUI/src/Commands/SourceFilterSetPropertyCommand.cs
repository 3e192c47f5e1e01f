/*
 * Sets a property on the loader's source filter view model for the injected pipeline, then calls
 * ClearAllStepsDataInfo on that pipeline, with both steps inside a single validation run.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Loader.Filter;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class SourceFilterSetPropertyCommand : SetPropertyCommand<SourceFilterViewModel>
{
    private readonly IValidationRunner _validationRunner;
    private readonly LoaderViewModelFactory _loaderViewModelFactory;
    private readonly IPipeline _pipeline;
    private readonly IClearStepDataInfoUpdater _clearStepDataInfoUpdater;

    public SourceFilterSetPropertyCommand(IPelvazoPropertyBinder propertyBinder,
        IValidationRunner validationRunner,
        LoaderViewModelFactory loaderViewModelFactory,
        IPipeline pipeline,
        IClearStepDataInfoUpdater clearStepDataInfoUpdater)
        : base(propertyBinder)
    {
        _validationRunner = validationRunner;
        _loaderViewModelFactory = loaderViewModelFactory;
        _pipeline = pipeline;
        _clearStepDataInfoUpdater = clearStepDataInfoUpdater;
    }

    /// <summary>
    /// Builds the loader view model for the pipeline and takes its filter settings each time Target
    /// is read, so the binder works on a freshly obtained view model.
    /// </summary>
    protected override SourceFilterViewModel Target => _loaderViewModelFactory.Build(_pipeline).CreateFilterSettings();

    public override void Execute() => _validationRunner.RunAndValidate(() =>
    {
        base.Execute();
        // Runs only after the property has been set, so the clearing follows the changed filter;
        // if binding throws, this call is not reached.
        _clearStepDataInfoUpdater.ClearAllStepsDataInfo(_pipeline);
    });

    public override void Revert()
    {
    }
}
