/*
 * Supplies the filter settings of the injected pipeline's loader as the condition of the inherited
 * ungroup command; only GroupId is needed, since the pipeline picks the condition.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class UngroupSourceFilterClausesCommand : UngroupConditionClausesCommand
{
    private readonly LoaderViewModelFactory _loaderViewModelFactory;
    private readonly IPipeline _pipeline;

    public UngroupSourceFilterClausesCommand(UICommon.Validation.IValidationRunner validationRunner, LoaderViewModelFactory loaderViewModelFactory, IPipeline pipeline) : base(validationRunner)
    {
        _loaderViewModelFactory = loaderViewModelFactory;
        _pipeline = pipeline;
    }

    public override Guid GroupId { get; set; }

    /// <summary>
    /// Each access builds the loader view model and its filter settings afresh.
    /// </summary>
    protected override IConditionViewModel Condition => _loaderViewModelFactory.Build(_pipeline).CreateFilterSettings();
}
