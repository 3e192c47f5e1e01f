/*
 * Pairs a resource with its query part container view, so callers keep both typed handles; both
 * are set in the constructor and not reassigned afterwards.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Query;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class QueryPartContainerResource
    {
        public QueryPartContainerResource(Resource resource, IQueryPartContainer queryPartContainer)
        {
            Resource = resource;
            QueryPartContainer = queryPartContainer;
        }

        public Resource Resource { get; private set; }

        public IQueryPartContainer QueryPartContainer { get; private set; }
    }
}
