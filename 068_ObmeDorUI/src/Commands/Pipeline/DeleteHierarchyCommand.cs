/*
 * Removes the hierarchy named by HierarchyId from a pipeline by passing the pipeline and the id to
 * an injected delete updater, inside the validation runner's wrapper. Revert throws
 * NotSupportedException, so the deletion cannot be undone here.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline;

[UsedInTypeScript]
public class DeleteHierarchyCommand : ICommand
{
    private IPipeline _pipeline;
    private IValidationRunner _validationRunner;
    private IDeleteHierarchyUpdater _deleteHierarchyUpdater;

    public DeleteHierarchyCommand(
        IPipeline pipeline,
        IValidationRunner validationRunner,
        IDeleteHierarchyUpdater deleteHierarchyUpdater)
    {
        _pipeline = pipeline;
        _validationRunner = validationRunner;
        _deleteHierarchyUpdater = deleteHierarchyUpdater;
    }

    public HierarchyId HierarchyId { get; set; }

    public void Execute() => _validationRunner.RunAndValidate(() =>
    {
        // Unlike the add command, the updater receives the whole pipeline and reaches its
        // Analytics itself.
        _deleteHierarchyUpdater.DeleteHierarchy(_pipeline, HierarchyId);
    });

    public void Revert()
    {
        throw new NotSupportedException();
    }
}
