/*
 * Sets a property on a loader view model built for the injected pipeline, and runs both the change
 * and its undo through the validation runner. The target is never held. Each read of Target calls
 * the factory's Build again, so every base Execute or Revert works on a view model built from the
 * pipeline as it is at that moment.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class LoaderSetPropertyCommand : SetPropertyCommand<LoaderViewModel> {
    private readonly            LoaderViewModelFactory _loaderViewModelFactory;
    private readonly            IValidationRunner      _validationRunner;
    private readonly            IPipeline pipeline;

    public LoaderSetPropertyCommand(IPelvazoPropertyBinder propertyBinder, LoaderViewModelFactory loaderViewModelFactory, IValidationRunner validationRunner, IPipeline pipeline) :
        base(propertyBinder) {
        _loaderViewModelFactory = loaderViewModelFactory;
        _validationRunner       = validationRunner;
        this.pipeline           = pipeline;
    }

    protected override LoaderViewModel Target => _loaderViewModelFactory.Build(pipeline);

    public override void Execute() {
        _validationRunner.RunAndValidate(() => base.Execute());
    }

    public override void Revert() {
        _validationRunner.RunAndValidate(() => base.Revert());
    }
}
