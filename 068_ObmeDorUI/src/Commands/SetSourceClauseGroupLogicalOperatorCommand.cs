/*
 * Aims the set-group-operator command at the source filter of the injected pipeline's loader; the
 * pipeline, not an id property, picks the condition.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class SetSourceClauseGroupLogicalOperatorCommand
    : SetConditionClauseGroupLogicalOperatorCommand
{
    private readonly LoaderViewModelFactory _loaderViewModelFactory;
    private readonly IPipeline _pipeline;

    public SetSourceClauseGroupLogicalOperatorCommand(
        IValidationRunner validationRunner,
        LoaderViewModelFactory loaderViewModelFactory,
        IPipeline pipeline)
        : base(validationRunner)
    {
        _loaderViewModelFactory = loaderViewModelFactory;
        _pipeline = pipeline;
    }

    public override required Guid GroupId { get; set; }
    public override required LogicalOperator Operator { get; set; }

    /// <summary>
    /// Builds the loader view model for the pipeline and takes its filter settings on every read,
    /// including the two reads in DoExecute.
    /// </summary>
    protected override IConditionViewModel Condition =>
        _loaderViewModelFactory.Build(_pipeline).CreateFilterSettings();
}
