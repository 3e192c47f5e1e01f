/*
 * Finds the measure-filtered dimension pipelines for a model role by reading the given model and
 * resolving cube dimensions through the supplied IModelCubeDimensionsProvider.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IMeasureFilteredDimensionPipelinesProvider 
    {
        IEnumerable<IPipeline> GetMeasureFilteredDimensionPipelines(
            IReadOnlyModel model,
            IModelRole modelRole, 
            IModelCubeDimensionsProvider modelCubeDimensionsProvider);
    }
}
