/*
 * Aims the insert-clause command at the source filter of the injected pipeline's loader; the
 * pipeline, not an id property, decides which condition is changed.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class InsertSourceFilterClauseCommand : InsertConditionClauseCommand
{
    private readonly LoaderViewModelFactory _loaderViewModelFactory;
    private readonly IPipeline _pipeline;

    public InsertSourceFilterClauseCommand(
        IValidationRunner validationRunner,
        LoaderViewModelFactory loaderViewModelFactory,
        IPipeline pipeline)
        : base(validationRunner)
    {
        _loaderViewModelFactory = loaderViewModelFactory;
        _pipeline = pipeline;
    }

    public override required Guid NewClauseId { get; set; }
    public override required Guid BeforeId { get; set; }

    /// <summary>
    /// Builds the loader view model for the pipeline and takes its filter settings each time the
    /// condition is read.
    /// </summary>
    protected override IConditionViewModel Condition =>
        _loaderViewModelFactory.Build(_pipeline).CreateFilterSettings();
}
