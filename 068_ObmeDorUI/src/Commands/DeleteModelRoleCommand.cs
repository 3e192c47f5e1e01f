/*
 * Deletes model role resources by id inside the validation runner. Each id is fetched for writing
 * and deleted when found. Ids whose fetch returns null are skipped without error. Revert does
 * nothing.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Validation;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class DeleteModelRoleCommand : ICommand
{
    readonly IUserResourceService _resourceService;
    readonly IResourceRepository _repository;
    readonly IValidationRunner _validationRunner;

    public DeleteModelRoleCommand(IUserResourceService resourceService, IResourceRepository repository,
        IValidationRunner validationRunner)
    {
        _resourceService = resourceService;
        _repository = repository;
        _validationRunner = validationRunner;
    }

    public IEnumerable<Guid> RoleResourceIds { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(ExecuteWithValidation);
    }

    public void Revert() { }

    void ExecuteWithValidation()
    {
        RoleResourceIds.ForEach(resourceId =>
                                {
                                    // The role is fetched for writing before the repository
                                    // deletes it.
                                    var roleResource = _resourceService.GetForWrite<ModelRoleResource>(resourceId);

                                    if (roleResource is not null)
                                        _repository.Delete(roleResource);
                                });
    }
}
