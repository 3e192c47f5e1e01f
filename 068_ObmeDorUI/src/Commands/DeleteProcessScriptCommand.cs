/*
 * Deletes process script resources by id inside the validation runner. Each id is fetched for
 * writing and passed to the repository when found. Null results are skipped, and Revert does
 * nothing.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Validation;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class DeleteProcessScriptCommand : ICommand
{
    readonly IValidationRunner _validationRunner;
    readonly IUserResourceService _resourceService;
    readonly IResourceRepository _resourceRepository;

    public DeleteProcessScriptCommand(
        IValidationRunner validationRunner,
        IUserResourceService resourceService,
        IResourceRepository resourceRepository)
    {
        _validationRunner = validationRunner;
        _resourceService = resourceService;
        _resourceRepository = resourceRepository;
    }

    public Guid[] ProcessScriptResourceIds { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(DeleteProcessScriptResource);
    }

    void DeleteProcessScriptResource()
    {
        ProcessScriptResourceIds.ForEach(id =>
                                          {
                                              var processScript = _resourceService.GetForWrite<ProcessScriptResource>(id);
                                              // The empty property pattern { } matches any
                                              // non-null value, so this is a null check before
                                              // deleting.
                                              if (processScript is { })
                                                  _resourceRepository.Delete(processScript);
                                          });
    }

    public void Revert() { }
}
