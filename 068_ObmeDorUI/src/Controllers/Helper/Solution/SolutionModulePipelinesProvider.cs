/*
 * Maps each solution module to the pipelines assigned to it. On the first lookup it asks the
 * resource module provider for every pipeline's modules, then builds a dictionary over all
 * solution modules keyed by name. Later lookups reuse that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class SolutionModulePipelinesProvider : ISolutionModulePipelinesProvider
    {
        private readonly IResourceSolutionModuleProvider _resourceSolutionModuleProvider;
        private readonly ISolutionModelResources _solutionModelResources;
        private readonly ISolutionModuleProvider _solutionModuleProvider;
        private readonly Lazy<Dictionary<string, IEnumerable<PipelineResource>>> _modulePipelines;

        public SolutionModulePipelinesProvider(IResourceSolutionModuleProvider resourceSolutionModuleProvider, ISolutionModelResources solutionModelResources, ISolutionModuleProvider solutionModuleProvider)
        {
            _resourceSolutionModuleProvider = resourceSolutionModuleProvider;
            _solutionModelResources = solutionModelResources;
            _solutionModuleProvider = solutionModuleProvider;
            _modulePipelines = new Lazy<Dictionary<string, IEnumerable<PipelineResource>>>(BuildPipelinesInModules);
        }

        public IEnumerable<PipelineResource> GetPipelinesInModule(SolutionModule module)
        {
            // Throws KeyNotFoundException for a module whose name is not among the solution module
            // provider's modules.
            return _modulePipelines.Value[module.Name];
        }

        private Dictionary<string, IEnumerable<PipelineResource>> BuildPipelinesInModules()
        {
            // Each module list is materialized here so the provider is asked once per pipeline; a
            // pipeline resource appearing twice makes ToDictionary throw.
            var pipelineModules = _solutionModelResources.PipelineResources.ToDictionary(p => p, p => _resourceSolutionModuleProvider.ResourceModules(p).ToList());

            // Two modules with the same name make ToDictionary throw.
            return _solutionModuleProvider.Modules.ToDictionary(m => m.Name, m => PipelineNamesInModule(pipelineModules, m));
        }

        private static IEnumerable<PipelineResource> PipelineNamesInModule(Dictionary<PipelineResource, List<SolutionModule>> pipelineModules, SolutionModule module)
        {
            // Returns a deferred query that re-filters the pipelines on each enumeration, matching
            // the module through List.Contains equality.
            return pipelineModules.Keys.Where(k => pipelineModules[k].Contains(module));
        }
    }
}
