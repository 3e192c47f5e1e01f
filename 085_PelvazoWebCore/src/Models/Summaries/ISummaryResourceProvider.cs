/*
 * Reads resources for summaries: a resource by id, and the children or all descendants of a parent
 * resource, narrowed by zero or more search filters.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Models.Summaries {
    public interface ISummaryResourceProvider
    {
        IEnumerable<Resource> SearchChildResources(Guid parentResourceId, params ISearchFilter[] searchFilters);
        IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId, params ISearchFilter[] searchFilters);
        Resource GetResource(Guid resourceId);
    }
}
