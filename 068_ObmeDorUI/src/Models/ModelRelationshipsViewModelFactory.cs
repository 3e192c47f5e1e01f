/*
 * Builds the summary rows for every relationship in the model by walking its pipelines. Each
 * pipeline's cube and many-to-many relationships are turned into view models, and the combined
 * result is sorted.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models
{
    public class ModelRelationshipsViewModelFactory : IRelationshipsViewModelFactory
    {
        private readonly IReadOnlyModel model;
        public ModelRelationshipsViewModelFactory(IReadOnlyModel model)
        {
            this.model = model;
        }

        public IEnumerable<IRelationshipSummaryViewModel> CreateRelationshipViewModels()
        {
            // Rows sort by from-pipeline name, then by relationship name. Because OrderBy is
            // stable, ties keep a pipeline's cube rows ahead of its many-to-many rows.
            return GetPipelines()
                .SelectMany(CreateRelationshipViewModels)
                .OrderBy(r => r.FromPipelineName)
                .ThenBy(r => r.Name);
        }

        private IEnumerable<IPipeline> GetPipelines()
        {
            var pipelines = model.AllPipelines;

            // The switch is read when this method runs. When it is on, pipelines not marked for
            // reporting are left out.
            if (!ModellerSwitch.ShowTabularUISettings.Enabled)
            {
                return pipelines;
            }

            return pipelines.Where(p => p.ForReporting);
        }

        private static IEnumerable<IModelRelationshipSummaryViewModel> CreateRelationshipViewModels(IPipeline pipeline)
        {
            var cubeRelationshipViewModels = pipeline.CubeRelationships
                .Select(cr => new ModelCubeRelationshipSummaryViewModel(cr, pipeline));

            var manyToManyRelationshipViewModels = pipeline.ManyToManyRelationships
                .Select(m => new ModelManyToManyRelationshipSummaryViewModel(m, pipeline));

            return cubeRelationshipViewModels.Concat<IModelRelationshipSummaryViewModel>(manyToManyRelationshipViewModels);
        }
    }
}
