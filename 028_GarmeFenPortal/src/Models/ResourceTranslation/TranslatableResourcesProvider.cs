/*
 * Expands top-level resource IDs to include all their descendants and keeps only those the current
 * user may manage. Each ID is joined by its descendants' IDs and duplicates are removed. The
 * permission check then runs on what remains, lazily, each time the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Models.ResourceTranslation;

public class TranslatableResourcesProvider : ITranslatableResourcesProvider
{
    private readonly IResourceProvider resources;
    private readonly ISecurityService securityService;
    private readonly IUserProvider user;

    public TranslatableResourcesProvider(IResourceProvider resourceProvider, ISecurityService securityService, IUserProvider user)
    {
        this.resources = resourceProvider;
        this.securityService = securityService;
        this.user = user;
    }

    public IEnumerable<Guid> TranslatableResources(IEnumerable<Guid> topLevelResourceIds)
    {
        return IncludeDescendants(topLevelResourceIds).Where(CanManageResources);
    }

    private bool CanManageResources(Guid resourceId)
    {
        return securityService.CanManageResources(resources.GetResourceProperties(resourceId), user.User);
    }

    private IEnumerable<Guid> IncludeDescendants(IEnumerable<Guid> resourceIds)
    {
        // Distinct matters when one top-level ID lies under another: for A with child B, passing A
        // and B yields A, B, B, which becomes A, B.
        return resourceIds.SelectMany(SelfAndDescendants).Distinct();
    }

    private IEnumerable<Guid> SelfAndDescendants(Guid resourceId)
    {
        return resourceId
            .ToEnumerable()
            .Concat(resources
                .SearchDescendantResourceProperties(resourceId)
                .Select(properties => properties.Id));
    }
}
