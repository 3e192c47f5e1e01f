/*
 * Declares a sort that takes a sequence of pipelines and returns them as a sequence.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.ModelUpdating
{
    public interface IPipelineSorter
    {
        IEnumerable<IPipeline> Sort(IEnumerable<IPipeline> pipelines);
    }
}
