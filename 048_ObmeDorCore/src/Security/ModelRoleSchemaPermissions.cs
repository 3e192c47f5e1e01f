/*
 * Exposes a role's schema permissions over a shared state object: the all-access flag, the module
 * list and module add and remove calls go straight to that state. Stored pipeline entries are read
 * from the state and each is wrapped together with the reference factory, so callers get pipeline
 * views rather than the raw entries.
 */
using System.Collections.Generic;

using System.Linq;

using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security
{
    public class ModelRoleSchemaPermissions : IModelRoleSchemaPermissions
    {
        private readonly IModelRoleSchemaPermissionsState _state;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

        public ModelRoleSchemaPermissions(
            IModelRoleSchemaPermissionsState state,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _state = state;
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }

        public bool AllAccess
        {
            get => _state.AllAccess;
            set => _state.AllAccess = value;
        }

        public IReadOnlyList<ModuleName> Modules => _state.Modules;

        public void AddModule(ModuleName module) => _state.AddModule(module);

        public void RemoveModule(ModuleName module) => _state.RemoveModule(module);

        /// <summary>
        /// Each read builds a new list of new wrappers, so the returned list is a snapshot that
        /// later additions or removals in the state do not change.
        /// </summary>
        public IReadOnlyList<IModelRoleSchemaPipeline> Pipelines =>
            _state.Pipelines
                .Select(p => new ModelRoleSchemaPipeline(p, _pipelineReferenceFactory))
                .ToList();

        public void RemovePipeline(System.Guid schemaPipelineId) => _state.RemovePipeline(schemaPipelineId);
    }
}
