/*
 * Grants a role schema access to a pipeline. The pipeline is looked up by id through the provider,
 * wrapped in a new schema-pipeline entry and added to the role's schema permissions, all within
 * the validation runner.
 */
using System;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Security;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Security;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public class RoleSchemaAddPipelineCommand : ICommand
    {
        private readonly IModelRoleState _modelRole;
        private readonly IPipelineProvider        _pipelineProvider;
        private readonly IValidationRunner        _validationRunner;

        public RoleSchemaAddPipelineCommand(IModelRoleState       modelRole,
            IPipelineProvider      pipelineProvider,
            IValidationRunner validationRunner)
        {
            _modelRole        = modelRole;
            _pipelineProvider = pipelineProvider;
            _validationRunner = validationRunner;
        }

        public required DomainObjectId PipelineId { get; set; }

        public void Execute() => _validationRunner.RunAndValidate(DoExecute);

        private void DoExecute()
        {
            // The lookup happens at execution time, so the state handed over is whatever the
            // provider holds for PipelineId at that moment.
            IPipelineReferenceState pipeline = _pipelineProvider.FindPipelineStateById(PipelineId);

            // Each call creates a fresh Guid for the entry, separate from PipelineId.
            _modelRole.Permissions.SchemaPermissions.AddPipeline(new ModelRoleSchemaPipelineState(Guid.NewGuid(), pipeline));
        }

        public void Revert()
        {
        }
    }
}
