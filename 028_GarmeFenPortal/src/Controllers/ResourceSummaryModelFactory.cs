/*
 * Builds the summary-page model for four cases: no summary, only a "from" summary, only a "to"
 * summary, or both. A missing side is filled by a drop placeholder, and only the two-sided case
 * runs the summary differ; single-sided cases show the present side's nodes as they are.
 */
using System;
using System.Linq;
using GarmeFen.Portal.Controls;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Models.Summaries;

namespace GarmeFen.Portal.Controllers
{
	public class ResourceSummaryModelFactory : IResourceSummaryModelFactory
	{
		private readonly ISummaryDiffer _differ;
		private readonly IUrlResolver _urlResolver;

		public ResourceSummaryModelFactory(ISummaryDiffer differ, IUrlResolver urlResolver)
		{
			_differ = differ;
			_urlResolver = urlResolver;
		}

		public IResourceSummaryModel CreateEmptySummary()
		{
			// The same placeholder instance fills both sides, and the summary list is empty.
			var fromSummary = new SummaryDropPlaceholder(
				new ContentUrlResolver(_urlResolver)
			);

			return new ResourceSummaryModel(
				header: ResourceSummaryText.Label_Summary,
				fromResourceDetails: fromSummary,
				toResourceDetails: fromSummary,
				summary: Enumerable.Empty<Pelvazo.Web.Core.Models.Summaries.SummaryNodes.ISummaryNode>()
			);
		}

		public IResourceSummaryModel CreateFromSummary(IResourceSummaryNode fromSummary)
		{
			var header = ResourceSummaryText.Label_SummaryOf.FormatWith(fromSummary.ResourceDetails.Name);
			// The empty side asks for a resource of the present side's Type, so a dropped resource
			// must match it before a comparison can be made.
			var toResult = new CompareDropPlaceholder(fromSummary.ResourceDetails.Type,
				new ContentUrlResolver(_urlResolver)
			);

			return new ResourceSummaryModel(
				header: header,
				fromResourceDetails: fromSummary.ResourceDetails,
				toResourceDetails: toResult,
				summary: fromSummary.SummaryNodes
			);
		}

		public IResourceSummaryModel CreateToSummary(IResourceSummaryNode toSummary)
		{
			var header = ResourceSummaryText.Label_SummaryOf.FormatWith(toSummary.ResourceDetails.Name);
			// Mirrors CreateFromSummary with the sides swapped: the placeholder fills the "from"
			// side.
			var fromResult = new CompareDropPlaceholder(toSummary.ResourceDetails.Type,
				new ContentUrlResolver(_urlResolver)
			);

			return new ResourceSummaryModel(
				header: header,
				fromResourceDetails: fromResult,
				toResourceDetails: toSummary.ResourceDetails,
				summary: toSummary.SummaryNodes
			);
		}

		public IResourceSummaryModel CreateComparisonSummary(IResourceSummaryNode fromSummary, IResourceSummaryNode toSummary)
		{
			var header = ResourceSummaryText.Label_CompareTo.FormatWith(fromSummary.ResourceDetails.Name, toSummary.ResourceDetails.Name);
			// The summary shown is the computed difference between the two node lists, not either
			// list itself.
			var summaryDifference = _differ.DifferenceSummary(fromSummary.SummaryNodes, toSummary.SummaryNodes);

			return new ResourceSummaryModel(
				header: header,
				fromResourceDetails: fromSummary.ResourceDetails,
				toResourceDetails: toSummary.ResourceDetails,
				summary: summaryDifference
			);
		}
	}

	/// <summary>
	/// Fills the empty side of a one-sided summary; Description is formatted with the type a
	/// dropped resource must have.
	/// </summary>
	public class CompareDropPlaceholder : IResourcePlaceholder, IResourceDetails
	{
		private readonly string _expectedType;
		private readonly IContentUrlResolver _contentUrlResolver;

		public CompareDropPlaceholder(string expectedType, IContentUrlResolver contentUrlResolver)
		{
			_expectedType = expectedType;
			_contentUrlResolver = contentUrlResolver;
		}

		public bool IsDropPlaceholder => true;
		public string Name => ResourceSummaryText.Label_Compare;
		public string Description => ResourceSummaryText.Description_Compare.FormatWith(_expectedType);
		/// <summary>
		/// The Type is the expected resource type that a dropped resource must match.
		/// </summary>
		public string Type => _expectedType;

		public string IconUrl => _contentUrlResolver.Create(PortalContent.Controls_UserControls_Images_Compare_svg);
	}

	/// <summary>
	/// Fills both sides when no summary exists; Type is empty because there is no resource to take
	/// a type from.
	/// </summary>
	public class SummaryDropPlaceholder : IResourcePlaceholder, IResourceDetails
	{
		private readonly IContentUrlResolver _contentUrlResolver;

		public SummaryDropPlaceholder(IContentUrlResolver contentUrlResolver)
		{
			_contentUrlResolver = contentUrlResolver;
		}

		public bool IsDropPlaceholder => true;
		public string Name => ResourceSummaryText.Label_Summary;
		public string Description => ResourceSummaryText.Description_Summary;
		public string Type => string.Empty;

		/// <summary>
		/// Uses the same compare icon as CompareDropPlaceholder.
		/// </summary>
		public string IconUrl => _contentUrlResolver.Create(PortalContent.Controls_UserControls_Images_Compare_svg);
	}
}
