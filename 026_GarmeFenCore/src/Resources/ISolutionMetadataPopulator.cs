/*
 * Takes InstalledContentMetadata and IContentProperties; Populate returns void, so its outcome
 * lies in its arguments.
 */
using GarmeFen.Core.Contents;

namespace GarmeFen.Core.Resources
{
	public interface ISolutionMetadataPopulator
	{
		void Populate(InstalledContentMetadata installedContentMetadata, IContentProperties contentResource);
	}
}
