/*
 * Accepts metadata and a content resource, then does nothing, leaving the metadata unchanged.
 */
using GarmeFen.Core.Contents;

namespace GarmeFen.Core.Resources
{
    public class NullSolutionMetadataPopulator : ISolutionMetadataPopulator
    {
        public void Populate(InstalledContentMetadata installedContentMetadata, IContentProperties contentResource)
        {
        }
    }
}
