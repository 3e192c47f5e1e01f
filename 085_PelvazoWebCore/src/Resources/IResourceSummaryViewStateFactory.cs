/*
 * Declares creating a summary view state between a from resource and a to resource, given either
 * as optional Guids or as summary references.
 */
using System;
using Pelvazo.Web.Core.Models.Summaries;

namespace Pelvazo.Web.Core.Resources
{
    public interface IResourceSummaryViewStateFactory
    {
        ResourceSummaryViewState Create(Guid? fromResourceId, Guid? toResourceId);
        ResourceSummaryViewState Create(IResourceSummaryReference fromResource, IResourceSummaryReference toResource);
    }
}
