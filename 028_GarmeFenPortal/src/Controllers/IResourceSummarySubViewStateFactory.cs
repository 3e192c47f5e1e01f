/*
 * Derives a new summary view state from an existing one. It targets a single id as the from side
 * or the to side, or a from and to pair for comparison.
 */
using System;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controllers;

public interface IResourceSummarySubViewStateFactory
{
	ResourceSummaryViewState CreateFromSummary(ResourceSummaryViewState viewState, Guid id);
	ResourceSummaryViewState CreateToSummary(ResourceSummaryViewState viewState, Guid id);
	ResourceSummaryViewState CreateComparison(ResourceSummaryViewState viewState, Guid from, Guid to);
}
