/*
 * Creates summary models: an empty one, one from a single from-node or to-node, or a comparison
 * that uses both nodes.
 */
using Pelvazo.Web.Core.Models.Summaries;

namespace GarmeFen.Portal.Controllers;

public interface IResourceSummaryModelFactory
{
	IResourceSummaryModel CreateEmptySummary();
	IResourceSummaryModel CreateFromSummary(IResourceSummaryNode fromSummary);
	IResourceSummaryModel CreateToSummary(IResourceSummaryNode toSummary);
	IResourceSummaryModel CreateComparisonSummary(IResourceSummaryNode fromSummary, IResourceSummaryNode toSummary);
}
