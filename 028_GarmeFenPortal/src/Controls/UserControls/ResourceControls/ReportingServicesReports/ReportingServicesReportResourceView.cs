/*
 * Registers how a Reporting Services report resource is offered in the portal. It is a
 * single-instance view whose design and interactive modes use the same user control. It supplies
 * the report icon and menu level, allows saving, and offers itself for resource selection only
 * while the injected legacy flag is on.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.ReportingServicesReports;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportingServicesReports
{
	[SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
	public class ReportingServicesReportResourceView : InteractiveResourceView<global::GarmeFen.Resources.ReportingServicesReports.ReportingServicesReport>, IWebFormsResourceView, IResourceView
	{
		// Injected flag, read again on each enumeration of ResourceSelectionItems.
		private LegacyReportingServicesReports fov;

		public ReportingServicesReportResourceView(LegacyReportingServicesReports legacyReportingServicesReports)
		{
			fov = legacyReportingServicesReports;
		}

		public override IEnumerable<string> ResourceStyleSheets => System.Array.Empty<string>();

		public override bool ConsumerViewSupported => true;

		public override IEnumerable<ResourceControlType> AdvertisedViewModes
		{
			get
			{
				return new [] { ResourceControlType.Interactive, ResourceControlType.Interact };
			}
		}

		public override string DesignUserControlPath => ResourceControl.ResourceControlPath("ReportingServicesReports/ReportingServicesReportView.ascx");

		// Both modes share one control, so changing DesignUserControlPath changes the interactive
		// control too.
		public override string InteractiveUserControlPath => DesignUserControlPath;

		protected override ContentPath DefaultIconPath => PortalContent.Images_Sprited_report_svg;

		public bool CanSave => true;

		public bool AllowSaveAs => true;

		public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
		{
			get
			{
				// While the flag is off, the sequence is empty and the report type is not offered
				// in the Report category.
				if (fov.Value)
				{
					yield return new ResourceSelectionItem(this, ResourceCategory.Report, ResourceSelectionDisplayTargets.AssociateWithResource, 200);
				}
			}
		}

		public IconName IconName(ResourceProperties resourceProperties)
		{
			return IconNames.Report;
		}

		public MenuLevel MenuLevel(ResourceProperties resourceProperties)
		{
			return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
		}
	}
}
