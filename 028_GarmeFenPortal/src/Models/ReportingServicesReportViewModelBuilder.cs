/*
 * Creates view models for one Reporting Services report, handing each the report and the sub-cube
 * MDX generator.
 */
using GarmeFen.Resources.Query;
using GarmeFen.Resources.ReportingServicesReports;

namespace GarmeFen.Portal.Models
{
	public class ReportingServicesReportViewModelBuilder : IReportingServicesReportViewModelBuilder
	{
		private readonly ReportingServicesReport _reportingServicesReport;
		private readonly ISubCubeMdxGenerator _subCubeMdxGenerator;

		public ReportingServicesReportViewModelBuilder(ReportingServicesReport reportingServicesReport, ISubCubeMdxGenerator subCubeMdxGenerator)
		{
			_reportingServicesReport = reportingServicesReport;
			_subCubeMdxGenerator = subCubeMdxGenerator;
		}

		/// <summary>
		/// Each call returns a new view model, so every instance computes its own lazy MDX
		/// fragment.
		/// </summary>
		public ReportingServicesReportViewModel Create()
		{
			return new ReportingServicesReportViewModel(_reportingServicesReport, _subCubeMdxGenerator);
		}
	}
}
