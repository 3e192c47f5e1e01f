/*
 * Lists and looks up solutions from three places: installed content in the content repository,
 * custom solution resources visible to the organization, and solution metadata from the online
 * content service. Custom solutions go through the content builder, so both local sources share
 * the InstalledSolutionContent type. Lookups by id try the custom resource first and fall back to
 * installed content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Contents;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Content.Installed;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.OnlineContent;

namespace ObmeDor.UI.Controllers.Helper.Solution;

[InstancePerDependency(As = new[] { typeof(ISolutionsProvider) })]
public class SolutionsProvider(
    IContentRepository contentRepository,
    IUserResourceService resourceService,
    IInsecureResourceService insecureResourceService,
    ISolutionContentBuilder contentBuilder,
    IOrganization organization,
    IOnlineContentWebService onlineContent)
    : ISolutionsProvider
{
    // The field is static, so one cached type filter is shared by all instances, which are created
    // per dependency.
    private static readonly CachedResourceTypeFilter<SolutionResource> SolutionResourceFilter = new CachedResourceTypeFilter<SolutionResource>();

    public IReadOnlyList<InstalledSolutionContent> GetInstalledSolutions()
    {
        // Custom solutions are appended after the installed ones and merged with Distinct, which
        // relies on InstalledSolutionContent equality. Anything that is not an
        // InstalledSolutionContent is dropped.
        return contentRepository.GetInstalledContents("SolutionResource")
            .Concat(GetCustomSolutions())
            .OfType<InstalledSolutionContent>()
            .Distinct()
            .ToList();
    }

    public IReadOnlyList<InstalledSolutionContent> GetCustomSolutions()
    {
        var solutionResources = resourceService.SearchAllVisibleResources(organization.Id, SolutionResourceFilter);
        return solutionResources.OfType<SolutionResource>().Select(contentBuilder.Build).OfType<InstalledSolutionContent>().ToList();
    }

    public async Task<IReadOnlyCollection<GalveDor.Core.ContentModels.V2.ContentWithLatestVersionMetadata>> GetAvailableSolutions()
    {
        return (await onlineContent.ContentMetadata().ConfigureAwait(false))
            .Where(c => c.ContentMetadata.Type == "SolutionResource")
            .Where(c => SolutionUpgradeSwitch.SolutionUpgradeUseTestingSolutions.Enabled ||
                        c.LatestVersionMetadata.ApprovalStatus == GalveDor.Core.ContentModels.V2.ContentVersionApprovalStatus.Approved)
            .ToList();
    }

    public InstalledSolutionContent? GetSolutionContent(Guid solutionId)
    {
        // Example: an id that is both a custom resource and installed content resolves to the
        // custom one.
        return GetCustomSolution(solutionId) ?? contentRepository.GetInstalledContent(new InstalledContentId(solutionId)) as InstalledSolutionContent;
    }

    public InstalledSolutionContent? GetCustomSolution(Guid solutionId)
    {
        // Reads through the insecure resource service instead of the organization search used by
        // GetCustomSolutions. The final as-cast gives null for anything that is not installed
        // solution content.
        return insecureResourceService.GetResourceForRead(solutionId)
            .Safe(r => contentBuilder.Build(r as IContentProperties)) as InstalledSolutionContent;
    }

    public InstalledContentMetadata? GetSolutionMetadata(string contentKey, string version)
    {
        // Looks up metadata by content key and version under the SolutionResource type.
        return contentRepository.GetInstalledContentMetadata("SolutionResource", contentKey, version);
    }
}
