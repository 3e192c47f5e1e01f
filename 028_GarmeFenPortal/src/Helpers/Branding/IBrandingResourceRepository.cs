/*
 * Repository keyed by BrandingResource: typed Get and Guid Find return Maybe values, Save stores a
 * resource under a key, and Delete returns a bool.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Helpers.Branding;

public interface IBrandingResourceRepository
{
    Maybe<T> Get<T>(BrandingResource brandingResource) where T : Resource;
    Maybe<Guid> Find(BrandingResource brandingResource);
    void Save(Resource resource, BrandingResource brandingResource);
    bool Delete(BrandingResource brandingResource);
}
