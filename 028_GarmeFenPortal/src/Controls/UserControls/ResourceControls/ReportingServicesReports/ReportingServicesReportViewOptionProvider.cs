/*
 * Supplies the ribbon options for a Reporting Services report view. GetItems builds a Data tab
 * with one server-side toggle for showing slicers inline, checked from the resource's current
 * ShowSlicersInline value. GetPostbackActions maps the same ShowSlicersInline type to the
 * control's toggle handler, so a click on that button reaches the view. No controller actions are
 * offered. The class is serializable, and it reads the resource through ControlStatePocket.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Pelvazo.Text;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.OptionItemTypes.Data;
using GarmeFen.Portal.Modules;

using UIText = GarmeFen.Portal.Controls.UserControls.UserControlText;
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportingServicesReports
{
    [Serializable]
    public class ReportingServicesReportViewOptionProvider : ControlOptionProvider<ReportingServicesReportView>
    {

        public ReportingServicesReportViewOptionProvider(){}

        /// <summary>
        /// Serialization calls this constructor to rebuild the provider through the base class.
        /// </summary>
        protected ReportingServicesReportViewOptionProvider(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(ReportingServicesReportView control)
        {
            // The mapping is keyed by the ShowSlicersInline type, which must match the button's
            // Name in GetItems for the postback to reach this handler.
            yield return new PelvazoOptionItemMapping(typeof (ShowSlicersInline), control.ToggleShowSlicersInlineHandler);
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            // Returns an empty sequence because this view has no controller actions.
            yield break;
        }

        protected override IEnumerable<Pelvazo.UI.OptionItems.PelvazoOptionItemBase> GetItems()
        {
            var tab = OptionItemTypes.Tabs.Data.CreateTab();
            var toggleShowSlicers = new ToggleRibbonButton(Pelvazo.UI.OptionItems.EventHandlerLocation.Server)
            {
                Name = typeof(ShowSlicersInline),
                Text = ResourceControlText.Label_ShowSlicersInline,
                ToolTip = ResourceControlText.Tooltip_ShowSlicersInline,
                Group = UIText.Group_Show,
                SortOrder = 20,
                Checked = ResourceInstance.ShowSlicersInline,
                ImageContentPath = PortalContent.Images_ShowSlicersInline_svg
            };
            tab.Items.Add(toggleShowSlicers);

            yield return tab;
        }


        private GarmeFen.Resources.ReportingServicesReports.ReportingServicesReport ResourceInstance
        {
            get 
            {
                // The cast throws if the pocket entry is not a resource reference or does not
                // point to a ReportingServicesReport.
                var resourceReference = (GarmeFen.Core.Resources.IResourceReference) ControlStatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey];
                return (GarmeFen.Resources.ReportingServicesReports.ReportingServicesReport)resourceReference.ResourceForWrite;
            }
        }
    }
}
