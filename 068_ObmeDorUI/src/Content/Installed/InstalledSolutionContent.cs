/*
 * Wraps installed content whose data is a SolutionResource: it passes every argument to
 * InstalledContent and re-exposes ContentData with the narrower type by casting the base value.
 */
using GarmeFen.Core.Contents;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Content.Installed;

public class InstalledSolutionContent : InstalledContent
{
    public InstalledSolutionContent(InstalledContentId id, SolutionResource contentData, InstalledContentMetadata installedContentMetadata) : base(id, contentData, installedContentMetadata)
    {
    }

    public new SolutionResource ContentData => (SolutionResource)base.ContentData;
}
