/*
 * Creates a warehouse query pipeline under a default localized name, registers it in the model
 * under the caller's resource id, and then persists it through the repository.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Helper
{
    public class FromWarehouseQueryPipelineGenerator : IFromWarehouseQueryPipelineGenerator
    {
        private IRepository repository;
        private IFromWarehouseQueryPipelineFactory pipelineFactory;
        private IResourceAwareModel model;

        public FromWarehouseQueryPipelineGenerator(IRepository repository, IFromWarehouseQueryPipelineFactory pipelineFactory, IResourceAwareModel model)
        {
            this.repository = repository;
            this.pipelineFactory = pipelineFactory;
            this.model = model;
        }

        public void GeneratePipeline(Guid newPipelineResourceId)
        {
            var pipeline = pipelineFactory.CreatePipeline(new LocalizableString(PipelineText.Pipeline_DefaultWarehouseSqlPipelineName));

            // The pipeline goes into the model before the repository call, so if saving throws,
            // the model already holds it under the given id.
            model.AddPipeline(pipeline, newPipelineResourceId);

            repository.SaveOrCreate(pipeline);
        }
    }
}
