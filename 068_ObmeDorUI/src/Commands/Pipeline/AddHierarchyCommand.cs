/*
 * Adds a hierarchy to a pipeline's analytics under a default localized name, handing the change to
 * an injected updater inside the validation runner's RunAndValidate wrapper. Revert throws
 * NotSupportedException, so the command cannot be undone.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Localization;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline;

[UsedInTypeScript]
public class AddHierarchyCommand : ICommand
{
    private IPipeline _pipeline;
    private IValidationRunner _validationRunner;
    private IAddHierarchyUpdater _addHierarchyUpdater;

    public AddHierarchyCommand(
        IPipeline pipeline,
        IValidationRunner validationRunner,
        IAddHierarchyUpdater addHierarchyUpdater)
    {
        _pipeline = pipeline;
        _validationRunner = validationRunner;
        _addHierarchyUpdater = addHierarchyUpdater;
    }

    public HierarchyId HierarchyId { get; set; }

    /// <summary>
    /// HierarchyId must be set before Execute. The updater receives the pipeline's Analytics
    /// object, not the pipeline itself.
    /// </summary>
    public void Execute() => _validationRunner.RunAndValidate(() =>
    {
        _addHierarchyUpdater.Add(_pipeline.Analytics, HierarchyId, HierarchyText.DefaultName);
    });

    public void Revert()
    {
        throw new NotSupportedException();
    }
}
