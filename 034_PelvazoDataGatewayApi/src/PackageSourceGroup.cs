/*
 * Wraps one ordered read-only list of package source strings, keeping the list passed in as is.
 */
using System.Collections.Generic;

namespace Pelvazo.DataGateway.Api
{
    public class PackageSourceGroup
    {
        public PackageSourceGroup(IReadOnlyList<string> packageSources)
        {
            PackageSources = packageSources;
        }

        public IReadOnlyList<string> PackageSources { get; }
    }
}
