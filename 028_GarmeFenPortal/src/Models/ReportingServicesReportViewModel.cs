/*
 * Exposes a Reporting Services report to a view: its URL, whether slicers show inline, and an MDX
 * sub-cube fragment built from the report's filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.ReportingServicesReports;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Portal.Models
{
	public class ReportingServicesReportViewModel
	{
		/// <summary>
		/// Built once per instance, so the MDX is generated on the first read of MdxFragment and
		/// then reused.
		/// </summary>
		private readonly Lazy<string> _mdxFragment;
		private readonly ReportingServicesReport _reportingServicesReport;
		private readonly ISubCubeMdxGenerator _subCubeMdxGenerator;

		public ReportingServicesReportViewModel(ReportingServicesReport reportingServicesReport, ISubCubeMdxGenerator subCubeMdxGenerator)
		{
			_reportingServicesReport = reportingServicesReport;
			_subCubeMdxGenerator = subCubeMdxGenerator;

			_mdxFragment = new Lazy<string>(GetMdxFragment);
		}

		public string ReportUrl => _reportingServicesReport.ReportUrl;

		public string MdxFragment => _mdxFragment.Value;

		/// <summary>
		/// Inline slicers need both the report's own flag and at least one parameterized template
		/// instance among its top-level query parts.
		/// </summary>
		public bool ShowSlicersInline => _reportingServicesReport.ShowSlicersInline && HasQueryParameters;

		private bool HasQueryParameters => _reportingServicesReport.TopLevelQueryParts().FindParameterizedTemplateInstances().Any();

		private string GetMdxFragment()
		{
			// Gathers the filter sets from every filter provider that apply to the connection's
			// database. The generator then turns them into sub-cube MDX with whitespace
			// normalized.
			var setLists = _reportingServicesReport.FilterProviders.SelectMany(GetFiltersApplicableToCatalog);
			return _subCubeMdxGenerator.GetSubCubeMdx(setLists, _reportingServicesReport.Connection).NormalizeWhitespace();
		}

		private IEnumerable<SetList> GetFiltersApplicableToCatalog(IFilterProvider filterProvider)
		{
			return filterProvider.GetFiltersApplicableToCatalog(_reportingServicesReport.Connection.DatabaseName);
		}
	}
}
