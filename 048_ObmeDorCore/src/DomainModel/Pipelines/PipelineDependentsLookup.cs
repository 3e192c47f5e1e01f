/*
 * Answers which pipelines depend on a given pipeline by reading a prebuilt dictionary keyed by the
 * depended-on pipeline; when Get yields null, a fresh empty list is returned instead.
 */
using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class PipelineDependentsLookup : IPipelineDependentsLookup
    {
        private readonly IDictionary<IPipeline, List<IPipeline>> _dependentsLookup;

        public PipelineDependentsLookup(IDictionary<IPipeline, List<IPipeline>> dependentsLookup)
        {
            _dependentsLookup = dependentsLookup;
        }

        public IReadOnlyList<IPipeline> DependentsForPipeline(IPipeline pipeline) => _dependentsLookup.Get(pipeline) ?? new List<IPipeline>();
    }
}
