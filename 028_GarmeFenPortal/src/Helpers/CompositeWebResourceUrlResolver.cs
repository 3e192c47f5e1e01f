/*
 * Asks each resolver in turn for a URL and returns the first non-null resource, or null when there
 * are no resolvers or none of them matches.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Portal.Helpers
{
    public class CompositeWebResourceUrlResolver : IWebResourceUrlResolver
    {
        private readonly IEnumerable<IWebResourceUrlResolver> _resolvers;

        public CompositeWebResourceUrlResolver(params IWebResourceUrlResolver[] resolvers)
        {
            _resolvers = resolvers;
        }

        public PelvazoWebResource FromUrl(string url)
        {
            return _resolvers.Aggregate((PelvazoWebResource)null, (pelvazoWebResource, webResourceUrlResolver) => Accumulate(pelvazoWebResource, webResourceUrlResolver, url));
        }

        private static PelvazoWebResource Accumulate(PelvazoWebResource pelvazoWebResource, IWebResourceUrlResolver webResourceUrlResolver, string url)
        {
            // Once a result is found, ?? skips calling the remaining resolvers, although Aggregate
            // still steps through them.
            return pelvazoWebResource ?? webResourceUrlResolver.FromUrl(url);
        }
    }
}
