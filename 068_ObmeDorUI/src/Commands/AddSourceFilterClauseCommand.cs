/*
 * Aims the add-clause command at the source filter of the injected pipeline's loader, so no id
 * picks the condition; the pipeline itself decides it.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddSourceFilterClauseCommand : AddConditionClauseCommand
{
    private readonly LoaderViewModelFactory _loaderViewModelFactory;
    private readonly IPipeline _pipeline;

    public AddSourceFilterClauseCommand(
        IValidationRunner validationRunner,
        LoaderViewModelFactory loaderViewModelFactory,
        IPipeline pipeline)
        : base(validationRunner)
    {
        _loaderViewModelFactory = loaderViewModelFactory;
        _pipeline = pipeline;
    }

    public override required Guid NewClauseId { get; set; }

    /// <summary>
    /// Builds the loader view model for the pipeline and takes its filter settings each time the
    /// condition is read.
    /// </summary>
    protected override IConditionViewModel Condition =>
        _loaderViewModelFactory.Build(_pipeline).CreateFilterSettings();
}
