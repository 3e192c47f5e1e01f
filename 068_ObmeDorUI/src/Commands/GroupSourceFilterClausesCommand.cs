/*
 * Groups clauses of the source filter of the injected pipeline's loader; the pipeline alone picks
 * the condition, so no step or relationship id is needed beside ClauseIds.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class GroupSourceFilterClausesCommand : GroupConditionClausesCommand
{
    private readonly LoaderViewModelFactory _loaderViewModelFactory;
    private readonly IPipeline _pipeline;

    public GroupSourceFilterClausesCommand(UICommon.Validation.IValidationRunner validationRunner, LoaderViewModelFactory loaderViewModelFactory, IPipeline pipeline) : base(validationRunner)
    {
        _loaderViewModelFactory = loaderViewModelFactory;
        _pipeline = pipeline;
    }

    public override required IEnumerable<Guid> ClauseIds { get; set; }

    /// <summary>
    /// Each access builds the loader view model for the pipeline and creates its filter settings
    /// afresh.
    /// </summary>
    protected override IConditionViewModel Condition => _loaderViewModelFactory.Build(_pipeline).CreateFilterSettings();
}
