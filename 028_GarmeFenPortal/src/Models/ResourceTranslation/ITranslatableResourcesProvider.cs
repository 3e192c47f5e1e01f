/*
 * Yields the ids of translatable resources reachable from top-level resource ids.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.ResourceTranslation
{
    public interface ITranslatableResourcesProvider
    {
        IEnumerable<Guid> TranslatableResources(IEnumerable<Guid> topLevelResourceIds);
    }
}
