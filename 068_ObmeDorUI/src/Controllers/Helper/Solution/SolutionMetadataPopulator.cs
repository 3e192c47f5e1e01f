/*
 * Copies identity, name, publisher, version, icon, licensing and help link from a SolutionResource
 * onto installed content metadata. Any other kind of content properties leaves the metadata
 * untouched.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Contents;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    [SingleInstance(As = new[] { typeof(ISolutionMetadataPopulator) })]
    public class SolutionMetadataPopulator : ISolutionMetadataPopulator
    {
        public void Populate(InstalledContentMetadata installedContentMetadata, IContentProperties contentResource)
        {
            if (contentResource is SolutionResource solution)
            {
                installedContentMetadata.InstalledContentId = new InstalledContentId(solution.Id);
                // This Type string is the same one SolutionsProvider uses to query installed
                // solutions, so the two must match.
                installedContentMetadata.ContentMetadata.Type = "SolutionResource";
                // Only the default culture value of the localized name is stored.
                installedContentMetadata.ContentMetadata.Name = solution.Name.DefaultCultureValue;
                installedContentMetadata.ContentMetadata.ContentKey = solution.ContentSolutionName;
                installedContentMetadata.ContentMetadata.Publisher = solution.PublisherName;
                installedContentMetadata.VersionMetadata.Version = solution.Version;
                // The icon is stored as raw bytes, with its MIME type kept next to it.
                installedContentMetadata.VersionMetadata.Icon = solution.Icon.ByteData();
                installedContentMetadata.VersionMetadata.IconMimeType = solution.Icon.MimeType;
                installedContentMetadata.VersionMetadata.RequiresLicense = solution.ShouldLicense;
                installedContentMetadata.VersionMetadata.HelpUrl = solution.HelpUrl;
            }
        }
    }
}
