/*
 * Removes several pipelines from a role's schema permissions in one command, going through
 * PipelineIds in order inside a single validation-runner call.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.Security;
using ObmeDor.UI.Models.Security;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class RoleSchemaRemovePipelinesCommand : ICommand
{
    private readonly IModelRole _modelRole;
    private readonly IValidationRunner     _validationRunner;

    public RoleSchemaRemovePipelinesCommand(IModelRole modelRole,
        IValidationRunner validationRunner)
    {
        _modelRole        = modelRole;
        _validationRunner = validationRunner;
    }

    /// <summary>
    /// Passed to RemovePipeline one at a time. An empty array removes nothing, and each id, repeats
    /// included, gets its own call.
    /// </summary>
    public required Guid[] PipelineIds;

    public void Execute() => _validationRunner.RunAndValidate(DoExecute);

    private void DoExecute() =>
        PipelineIds.ForEach((id) => _modelRole.Permissions.SchemaPermissions.RemovePipeline(id));

    public void Revert()
    {
    }
}
