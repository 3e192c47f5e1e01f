using System;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.ReportingServicesReports;
using GarmeFen.Presentation;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// The filter placeholder of a Reporting Services report: the report's filter sets edited as a
    /// set list, written back to the report after each change.
    /// </summary>
    public class ReportingServicesReportQueryPlaceholderHelper : SetListPlaceholderHelper
    {
        private const string ReportReferenceKey = "ReportingServicesReportReference";

        public ReportingServicesReportQueryPlaceholderHelper(IResourceReference report, IStatePocket statePocket, TemplateInstanceStackController tiesController)
            : base(((ReportingServicesReport)report.ResourceForWrite).FilterSets, statePocket, ((ReportingServicesReport)report.ResourceForWrite).Connection, tiesController, ((ReportingServicesReport)report.ResourceForWrite).PlaceholderSizes, true)
        {
            ReportReference = report;
        }

        public ReportingServicesReportQueryPlaceholderHelper(IStatePocket statePocket)
            : base(statePocket)
        {
        }

        /// <summary>
        /// Kept in the state pocket, so the helper rebuilt from the pocket alone still finds its report.
        /// </summary>
        private IResourceReference ReportReference
        {
            get { return StatePocket[ReportReferenceKey] as IResourceReference; }
            set { StatePocket[ReportReferenceKey] = value; }
        }

        protected override ActionCollection BuildDesignPlaceholderResponse(TabDropInfo actionInfo, QueryModificationResult modificationResult)
        {
            UpdateReport();
            return base.BuildDesignPlaceholderResponse(actionInfo, modificationResult);
        }

        public override void RemoveQueryPart(Guid id, bool maintainReferences)
        {
            base.RemoveQueryPart(id, maintainReferences);
            UpdateReport();
        }

        private void UpdateReport()
        {
            if (ReportReference?.ResourceForWrite is ReportingServicesReport report)
                report.FilterSets = CopyOfSets;
        }
    }
}
