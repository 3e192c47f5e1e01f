/*
 * Deletes pipelines by id, and can first delete the objects that depend on them. Execute runs the
 * whole sequence inside the validation runner. When DeleteDependents is set, the provider gathers
 * the dependents of all given ids in one call and the deleter removes them. Only then is each
 * matching pipeline from the read-only model passed to the repository's Delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Collections;
using ObmeDor.UI.Helper.Dependencies;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
[PersistsChanges]
public class DeletePipelineCommand : ICommand
{
    private readonly IReadOnlyModel _model;
    private readonly IRepository _repository;
    private readonly IValidationRunner _validationRunner;
    private readonly IPipelineDependentsForDeletionProvider _dependentsForDeletionProvider;
    private readonly IDependentObjectsDeleter _dependentObjectsDeleter;

    public DeletePipelineCommand(
        IReadOnlyModel model, 
        IRepository repository, 
        IValidationRunner validationRunner, 
        IPipelineDependentsForDeletionProvider dependentsForDeletionProvider, 
        IDependentObjectsDeleter dependentObjectsDeleter)
    {
        _model = model;
        _repository = repository;
        _validationRunner = validationRunner;
        _dependentsForDeletionProvider = dependentsForDeletionProvider;
        _dependentObjectsDeleter = dependentObjectsDeleter;
    }

    public IEnumerable<DomainObjectId> PipelineIds { get; set; }

    public bool DeleteDependents { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(ExecuteWithValidation);
    }

    public void Revert()
    {
    }

    private void ExecuteWithValidation()
    {
        if (DeleteDependents)
        {
            IDependentObjectsForDeletion dependentsForDeletion = _dependentsForDeletionProvider.GetDependentsForDeletion(PipelineIds);

            _dependentObjectsDeleter.DeleteDependentObjects(dependentsForDeletion);
        }
        // Each entry of AllPipelines is tested against PipelineIds, so ids with no pipeline are
        // skipped and a duplicated id still deletes its pipeline once; PipelineIds is enumerated
        // again for each pipeline tested.
        _model.AllPipelines
            .Where(p => PipelineIds.Contains(p.Id))
            .ForEach(_repository.Delete);
    }
}
