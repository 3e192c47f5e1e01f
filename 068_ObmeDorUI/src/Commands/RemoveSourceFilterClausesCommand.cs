/*
 * Aims the remove-clauses command at the source filter of the injected pipeline's loader; no id
 * property chooses the condition.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class RemoveSourceFilterClausesCommand : RemoveConditionClausesCommand
{
    private readonly LoaderViewModelFactory _loaderViewModelFactory;
    private readonly IPipeline _pipeline;

    public RemoveSourceFilterClausesCommand(
        IValidationRunner validationRunner,
        LoaderViewModelFactory loaderViewModelFactory,
        IPipeline pipeline)
        : base(validationRunner)
    {
        _loaderViewModelFactory = loaderViewModelFactory;
        _pipeline = pipeline;
    }

    public override required IEnumerable<Guid> ClauseIds { get; set; }

    /// <summary>
    /// Builds the loader view model for the pipeline and takes its filter settings each time the
    /// condition is read.
    /// </summary>
    protected override Models.Shared.IConditionViewModel Condition =>
        _loaderViewModelFactory.Build(_pipeline).CreateFilterSettings();
}
