/*
 * Gives a pipeline's measures either as plain names or as PipelineCubeObjectIdentifier values;
 * unlike the all-measure-names provider, it needs a pipeline.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IPipelineMeasureNamesProvider
    {
        IEnumerable<string> MeasureNames(IPipeline pipeline);

        IEnumerable<PipelineCubeObjectIdentifier> GetMeasureIdentifiers(IPipeline pipeline);
    }
}
