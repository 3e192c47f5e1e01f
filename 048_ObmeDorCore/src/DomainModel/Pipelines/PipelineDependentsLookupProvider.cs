/*
 * Builds the dependents lookup by inverting the model's dependency edges. Each pipeline in the
 * model is visited, and it is appended to the list of every pipeline it depends on. For example,
 * if B and C both depend on A, then A maps to [B, C]. A pipeline that nothing depends on gets no
 * entry, and the lookup answers it with an empty list. Each call builds a new dictionary from the
 * model's current pipelines.
 */
using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class PipelineDependentsLookupProvider : IPipelineDependentsLookupProvider
    {
        private readonly IReadOnlyModel _model;

        public PipelineDependentsLookupProvider(IReadOnlyModel model) => _model = model;

        public IPipelineDependentsLookup BuildPipelineDependentsLookup() => new PipelineDependentsLookup(BuildPipelineDependentsDictionary());

        
        private Dictionary<IPipeline, List<IPipeline>> BuildPipelineDependentsDictionary()
        {
            var dependentsLookup = new Dictionary<IPipeline, List<IPipeline>>();
            
            _model.AllPipelines.ForEach(dependent => dependent.Dependencies.ForEach(dependency =>
            {
                dependentsLookup.GetOrCreateNew(dependency, () => new List<IPipeline>()).Add(dependent);
            }));

            return dependentsLookup;
        }
        
    }
}
