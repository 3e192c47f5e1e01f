/*
 * Works out which solution resources the selected modules require. It builds the full list once
 * per instance and derives the model and analytics subsets from it by intersection.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class SolutionResourcesForSelectedModules : ISolutionResourcesForSelectedModules
{
    private readonly System.Lazy<IReadOnlyList<Resource>> _allRequiredResources;
    private readonly ISolutionModelResources _solutionModelResources;
    private readonly ISolutionAnalyticsResources _solutionAnalyticsResources;
    private readonly ISolutionScopeBuilder _solutionScopeBuilder;
    
    public SolutionResourcesForSelectedModules(
        ISolutionModelResources solutionModelResources,
        ISolutionAnalyticsResources solutionAnalyticsResources,
        ISolutionScopeBuilder solutionScopeBuilder
    )
    {
        _solutionModelResources = solutionModelResources;
        _solutionAnalyticsResources = solutionAnalyticsResources;
        _solutionScopeBuilder = solutionScopeBuilder;

        // A Lazy built from a delegate uses the thread-safe default mode, so
        // BuildAllRequiredResources runs at most once, on the first read of AllRequiredResources.
        // An exception it throws is cached and rethrown on later reads.
        _allRequiredResources = new(BuildAllRequiredResources);
    }
        
    public IReadOnlyList<Resource> AllRequiredResources => _allRequiredResources.Value;
    /// <summary>
    /// This is recomputed on every enumeration. Intersect keeps the order of AllRequiredResources
    /// and drops duplicates, so required [A, B, C] with model sub-resources [C, A, D] yields A, C.
    /// </summary>
    public IEnumerable<Resource> RequiredModelResources => AllRequiredResources.Intersect(_solutionModelResources.AllModelSubResources);
    public IEnumerable<Resource> RequiredAnalyticsResources => AllRequiredResources.Intersect(_solutionAnalyticsResources.AllResources);

    private IReadOnlyList<Resource> BuildAllRequiredResources()
    {
        // The scope is disposed as soon as the list is built, so the provider resolved from it is
        // used only inside this method.
        using var scope = _solutionScopeBuilder.BeginSolutionResourceScope();
        
        return scope.Resolve<IAllRequiredSolutionResourcesForSelectedModulesProvider>().BuildAllRequiredResources();
    }
}
