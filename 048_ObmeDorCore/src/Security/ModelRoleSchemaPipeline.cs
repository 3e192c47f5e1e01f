/*
 * Wraps one stored schema-pipeline entry so that its id is read straight from the state and its
 * pipeline is returned as a reference built by the factory.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Security
{
    public class ModelRoleSchemaPipeline : IModelRoleSchemaPipeline
    {
        private readonly ModelRoleSchemaPipelineState _state;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

        public ModelRoleSchemaPipeline(
            ModelRoleSchemaPipelineState state,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _state = state;
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }

        public System.Guid Id => _state.Id;

        /// <summary>
        /// A new reference is built through the factory on every access.
        /// </summary>
        public IPipelineReference Pipeline => _pipelineReferenceFactory.CreatePipelineReference(_state.Pipeline);
    }
}
