/*
 * Measure provider that yields no names and no identifiers. Both iterators stop at once and never
 * touch the pipeline argument, so null gives an empty sequence.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using System.Collections.Generic;
    using ObmeDor.Core.DomainModel.Pipelines;

    public class EmptyPipelineMeasureNamesProvider : IPipelineMeasureNamesProvider
    {
        public IEnumerable<string> MeasureNames(IPipeline pipeline)
        {
            yield break;
        }

        public IEnumerable<PipelineCubeObjectIdentifier> GetMeasureIdentifiers(IPipeline pipeline)
        {
            yield break;
        }
    }
}
