/*
 * Creates a new data entry pipeline with the default localized pipeline name. It registers the
 * pipeline in the resource-aware model under the given resource id, then saves it through the
 * repository. The class only sequences these three injected services.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Helper
{
    public class FromDataEntryPipelineGenerator : IFromDataEntryPipelineGenerator
    {
        private readonly IRepository _repository;
        private readonly IFromDataEntryPipelineFactory _pipelineFactory;
        private readonly IResourceAwareModel _model;

        public FromDataEntryPipelineGenerator(IRepository repository, IFromDataEntryPipelineFactory pipelineFactory, IResourceAwareModel model)
        {
            _repository = repository;
            _pipelineFactory = pipelineFactory;
            _model = model;
        }

        public void GeneratePipeline(Guid newPipelineResourceId)
        {
            var pipelineDescription = new LocalizableString(PipelineText.Pipeline_DefaultDataEntryPipelineName);
            var pipeline = _pipelineFactory.CreatePipeline(pipelineDescription);
            // The pipeline is added to the model under the caller's resource id before it is
            // handed to the repository's SaveOrCreate with the argument 0.
            _model.AddPipeline(pipeline, newPipelineResourceId);
            _repository.SaveOrCreate(pipeline, 0);
        }
    }
}
