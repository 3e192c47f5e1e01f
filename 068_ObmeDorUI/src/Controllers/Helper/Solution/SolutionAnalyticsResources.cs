/*
 * Exposes a solution's analytics resources in two cached views. One holds the resources that also
 * implement IQueryPartContainer, each paired with that typed view. The other is the full list with
 * each resource's UserModified flag cleared. Both lists are built from the provider on first
 * access and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Query;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class SolutionAnalyticsResources : ISolutionAnalyticsResources
    {
        private readonly ISolutionResourcesProvider _solutionResourcesProvider;
        private readonly Lazy<IReadOnlyList<QueryPartContainerResource>> _queryPartContainerResources;
        private readonly Lazy<IReadOnlyList<Resource>> _allResources;

        public SolutionAnalyticsResources(ISolutionResourcesProvider solutionResourcesProvider)
        {
            _solutionResourcesProvider = solutionResourcesProvider;
            _queryPartContainerResources = new(GetQueryPartContainerResources);
            _allResources = new(GetAllResources);
        }

        public IReadOnlyList<QueryPartContainerResource> QueryPartContainerResources => _queryPartContainerResources.Value;

        private IReadOnlyList<QueryPartContainerResource> GetQueryPartContainerResources()
        {
            // The pattern test and the cast act on the same object, so the cast cannot fail for
            // items that pass the filter.
            return _solutionResourcesProvider.AnalyticsResources
                                             .Where(r => r is IQueryPartContainer)
                                             .Select(r => new QueryPartContainerResource(r, (IQueryPartContainer) r))
                                             .ToList();
        }

        public IReadOnlyList<Resource> AllResources => _allResources.Value;

        private IReadOnlyList<Resource> GetAllResources()
        {
            // Clearing runs once, when the list is first built from AnalyticsResources.
            return _solutionResourcesProvider.AnalyticsResources.Select(MarkResourceAsNotModified).ToList();
        }

        private static Resource MarkResourceAsNotModified(Resource r)
        {
            // Returning the same resource lets this method be used directly as the Select
            // projection.
            r.Properties.UserModified = false;

            return r;
        }
    }
}
