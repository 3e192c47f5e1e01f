/*
 * Decodes the solution's model content and analytics content into resource lists on first use,
 * with one Lazy per part, so each part is decoded at most once per provider and only if it is
 * asked for.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class SolutionResourcesProvider : ISolutionResourcesProvider
    {
        private readonly IDisconnectedResourceSetFactory _disconnectedResourceSetFactory;
        private readonly IDisconnectedResourceParentRestorer _disconnectedResourceParentRestorer;
        private readonly Lazy<IReadOnlyList<Resource>> _modelResourcesLazy;
        private readonly Lazy<IReadOnlyList<Resource>> _analyticsResourcesLazy;

        public SolutionResourcesProvider(
            SolutionResource solutionResource, 
            IDisconnectedResourceSetFactory disconnectedResourceSetFactory,
            IDisconnectedResourceParentRestorer disconnectedResourceParentRestorer)
        {
            _disconnectedResourceSetFactory = disconnectedResourceSetFactory;
            _disconnectedResourceParentRestorer = disconnectedResourceParentRestorer;
            _modelResourcesLazy = new Lazy<IReadOnlyList<Resource>>(() => GetResources(solutionResource.ModelContent));
            _analyticsResourcesLazy = new Lazy<IReadOnlyList<Resource>>(() => GetResources(solutionResource.AnalyticsContent));
        }

        public IReadOnlyList<Resource> ModelResources => _modelResourcesLazy.Value;

        public IReadOnlyList<Resource> AnalyticsResources => _analyticsResourcesLazy.Value;

        private IReadOnlyList<Resource> GetResources(string content)
        {
            // A solution without this content yields an empty list rather than an error.
            if (content == null)
            {
                return new List<Resource>();
            }

            // The content is Base64 text; malformed text makes Convert.FromBase64String throw a
            // FormatException, which the Lazy then rethrows on every later access.
            var disconnectedSet = _disconnectedResourceSetFactory.Create(Convert.FromBase64String(content));
            // Parents are restored from the roots downward before the flat list is built from the
            // same set.
            _disconnectedResourceParentRestorer.RestoreParentsForChildren(disconnectedSet.RootResources);
            return disconnectedSet.AllResources.ToList();
        }
    }
}
