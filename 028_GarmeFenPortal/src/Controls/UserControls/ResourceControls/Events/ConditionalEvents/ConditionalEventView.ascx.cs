/*
 * Edits a conditional event that watches a KPI, letting the user pick the needle, the transition
 * type and the trigger point from dropdowns. The KPI is evaluated once and the result is cached in
 * the state pocket. The needle and trigger-point lists are built from the result's pins, target
 * and boundaries, and the transition list from the ConditionType values. Dropping a KPI resource
 * onto the gauge area replaces the event's KPI, re-evaluates it and refills the lists.
 * UpdateResource and PopulateControlValues move the selections between the dropdowns and the
 * event. ProceedWithSave blocks saving without a KPI result or when the event is incompatible with
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges;
using GarmeFen.Presentation;
using GarmeFen.Resources.Events;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Kpis.Gauges;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Query;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ConditionalEvents
{
    public partial class ConditionalEventView : InteractiveResourceControl<ConditionalEvent>, IDropTarget
    {
        /// <summary>
        /// State pocket key for the evaluated KPI result, so later postbacks reuse it instead of
        /// evaluating the KPI again.
        /// </summary>
        private const string KpiResultKey = "KpiResultKey";

        public static IEnumerable<string> StyleSheets => []; /* no custom styleshets required */

        public override IEnumerable<string> ResourceStyleSheets => StyleSheets;

        protected HtmlGenericControl ViewContent;
        protected PelvazoUpdatePanel KPIPanel;
        protected HtmlGenericControl divKpi;

        protected DropDownList NeedleDropDown;
        protected DropDownList TransitionDropDown;
        protected DropDownList TriggerPointDropDown;

        /// <summary>
        /// Null means either that nothing has been evaluated yet or that evaluation failed;
        /// PopulateDropDowns then tries EvaluateKpi once more.
        /// </summary>
        private IKpiRenderable KpiResult
        {
            get => (IKpiRenderable)StatePocket[KpiResultKey];
            set => StatePocket[KpiResultKey] = value;
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            /* set javascript: mark resource as changed on change of dropdown */
            var markAsUnsavedChangesJavaScript = this.JavaScriptObjectName() + ".markAsUnsavedChanges();";
            // All three lists share one client script, so any selection change marks the resource
            // as having unsaved changes in the browser.
            NeedleDropDown.Attributes["onChange"] = markAsUnsavedChangesJavaScript;
            TransitionDropDown.Attributes["onChange"] = markAsUnsavedChangesJavaScript;
            TriggerPointDropDown.Attributes["onChange"] = markAsUnsavedChangesJavaScript;
        }

        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);
            // The lists are filled during init, before PopulateControlValues and UpdateResource
            // read or set their selected values.
            PopulateDropDowns();
            // Registers the gauge area as a drop target; dropped resources arrive in DropHandler.
            DragDropManager.RegisterDropTarget(divKpi, this, false);
        }

        private void PopulateDropDowns()
        {
            if (KpiResult == null)
            {
                EvaluateKpi();
            }

            /* Needle, trigger point */
            NeedleDropDown.Items.Clear();
            TriggerPointDropDown.Items.Clear();

            // The transition list does not depend on the KPI and is filled even without a result;
            // item values are enum names, which UpdateResource parses back.
            TransitionDropDown.Items.Clear();
            foreach (ConditionType conditionType in Enum.GetValues(typeof(ConditionType)))
            {
                TransitionDropDown.Items.Add(new ListItem(conditionType.GetLocalized(), Enum.GetName(typeof(ConditionType), conditionType)));
            }

            if (KpiResult != null)
            {
                // Example: with other pins "Forecast", boundaries "Low" and "High" and a
                // real-number target, the needle list is Actual, Forecast and the trigger list is
                // Forecast, Target, Low, High.
                NeedleDropDown.Items.Add(ConditionalEvent.Actual);
                foreach (NamedKpiResult pin in KpiResult.OtherPins)
                {
                    NeedleDropDown.Items.Add(pin.Title);
                    TriggerPointDropDown.Items.Add(pin.Title);
                }

                if (KpiResult.Target.IsRealNumber)
                {
                    TriggerPointDropDown.Items.Add(ConditionalEvent.Target);
                }

                foreach (NamedKpiResult boundary in KpiResult.Boundaries)
                {
                    TriggerPointDropDown.Items.Add(boundary.Title);
                }
            }
        }

        /// <summary>
        /// Does nothing when there is no usable KPI, leaving KpiResult as it was; only
        /// OlapException is caught, so other failures propagate.
        /// </summary>
        private void EvaluateKpi()
        {
            /* If there is a KPI: evaluate it */
            if (ResourceInstance.KpiResource != null && ResourceInstance.KpiResource.IsUsable)
            {
                // A missing connection or invalid server info is reported without attempting
                // evaluation.
                if (ResourceInstance.KpiResource.ResourceForRead.Connection == null
                    || !ResourceInstance.KpiResource.ResourceForRead.Connection.ServerConnectionInfo.IsValid)
                {
                    var errMessage = EventsText.Message_InvalidKpiDataSource.FormatWith(ResourceInstance.KpiResource.ResourceForRead.Name.Value);
                    HandleInvalidKpi(errMessage);
                    return;
                }

                try
                {
                    // Persisted references are refreshed before Evaluate so the evaluation uses
                    // their current state.
                    ResourceInstance.KpiResource.ResourceForRead.RefreshPersistedResourceReferences();
                    KpiResult = ResourceInstance.KpiResource.ResourceForRead.Evaluate();
                }
#pragma warning disable CA1031
                catch (OlapException e)
                {
                    Log.Information(e, "Error evaluating KPI on conditional event {ResourceId}", ResourceInstance.Id);
                    var errMessage = EventsText.Message_InvalidKpi.FormatWith(ResourceInstance.KpiResource.ResourceForRead.Name.Value);
                    HandleInvalidKpi(errMessage);
                }
#pragma warning restore CA1031
            }
        }

        /// <summary>
        /// Clears both the event's KPI reference and the cached result, so the lists stay empty of
        /// KPI entries and ProceedWithSave refuses to save.
        /// </summary>
        private void HandleInvalidKpi(string message)
        {
            ShowSimpleMessage(EventsText.Title_InvalidKpi, message);
            ResourceInstance.KpiResource = null;
            KpiResult = null;
        }

        private void LaunchInvalidConfigPopup(string errorMsg)
        {
            ShowSimpleMessage(ConditionalEventText.Label_InvalidConfig, ConditionalEventText.Label_InvalidConfigMsg.FormatWith(errorMsg));
        }

        public override void UpdateResource()
        {
            ResourceInstance.Needle = NeedleDropDown.SelectedValue;
            // Enum.Parse throws if the selected value is not a ConditionType name.
            ResourceInstance.ConditionType = (ConditionType)Enum.Parse(typeof(ConditionType), TransitionDropDown.SelectedValue);
            ResourceInstance.TriggerPoint = TriggerPointDropDown.SelectedValue;
        }

        internal override void PopulateControlValues()
        {
            if (KpiResult != null)
            {
                var kpiImage = WebGauge.RenderKpiAsImage(KpiResult, ThemeManager, GaugeRenderingOptions.DefaultOptions());

                divKpi.Controls.Add(kpiImage);
                // Tooltip is the KPI's folder path and name joined by a backslash; the container
                // takes the image's size.
                divKpi.Attributes["title"] = ResourceInstance.KpiResource.ResourceForRead.FolderPath + "\\" + ResourceInstance.KpiResource.ResourceForRead.Name.Value;
                divKpi.Style[HtmlTextWriterStyle.Width] = kpiImage.Width.ToString();
                divKpi.Style[HtmlTextWriterStyle.Height] = kpiImage.Height.ToString();

                // The compatibility popup appears only on first load; ProceedWithSave repeats the
                // check at save time.
                if (FirstTimeLoaded && !ResourceInstance.CompatibleWith(KpiResult,out string errorMsg))
                {
                    LaunchInvalidConfigPopup(errorMsg);
                }
            }

            NeedleDropDown.SelectedValue = ResourceInstance.Needle;
            TransitionDropDown.SelectedValue = Enum.GetName(typeof(ConditionType), ResourceInstance.ConditionType);
            TriggerPointDropDown.SelectedValue = ResourceInstance.TriggerPoint;

        }

        public override bool ProceedWithSave()
        {
            // A failed or missing evaluation stops the save with a generic invalid-KPI message.
            if (KpiResult == null)
            {
                ShowSimpleMessage(UserControlText.Message_CannotSaveTitle,
                    ConditionalEventText.Message_InvalidKpi);
                return false;
            }
            else if( !ResourceInstance.CompatibleWith(KpiResult,out string errorMsg))
            {
                ShowSimpleMessage(UserControlText.Message_CannotSaveTitle , errorMsg);
                return false;
            }
            return true; /* otherwise continue with save */
        }

        public string AcceptSelector => "." + DragDropManagerControl.DragHelperCssClasses.Resources;
        public void DropHandler(object sender, DropEventArgs e)
        {
            /* There should be only one element selected, therefore First and assignment */
            Guid kpiId = e.ResourceIds.First();
            // Dropped resources that are not a Kpi, or cannot be read by the current user, are
            // ignored.
            Kpi kpi = SecureResourceService.Static.GetResourceForRead(kpiId, User.CurrentUser) as Kpi;
            if (kpi != null)
            {
                ResourceInstance.KpiResource = new ResourceReference<Kpi>(kpi);
                // Order matters: pin defaults are applied to the new reference before evaluation,
                // and the lists are refilled from the new result before the update is requested.
                ResourceInstance.ApplyPinDefaults();
                EvaluateKpi();
                PopulateDropDowns();
                this.RequestUpdate();
                ResourceInstance.MarkAsUnsaved();
            }
        }
    }

    /// <summary>
    /// Conditional event
    /// </summary>
    [SingleInstance(As = [typeof(IResourceView), typeof(IWebFormsResourceView)])]
    public class ConditionalEventResourceView : InteractiveResourceView<ConditionalEvent>, IWebFormsResourceView
    {
        /// <summary>
        /// Setting that decides whether this view is offered in resource selection menus.
        /// </summary>
        private LegacyKpis _legacyKpis;
        public ConditionalEventResourceView(LegacyKpis legacyKpis)
        {
            _legacyKpis = legacyKpis;
        }

        public override IEnumerable<string> ResourceStyleSheets => ConditionalEventView.StyleSheets;

        public override IEnumerable<ResourceControlType> AdvertisedViewModes => [ResourceControlType.Interact];

        public override string DesignUserControlPath => ResourceControl.ResourceControlPath("Events/ConditionalEvents/ConditionalEventView.ascx");

        protected override ContentPath DefaultIconPath => PortalContent.Controls_UserControls_ResourceControls_Events_ConditionalEvents_IconConditionalEvent_svg;

        public bool CanSave => true;
        public bool AllowSaveAs => true;
        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get
            {
                // When the setting is off no selection item is yielded, so the view cannot be
                // chosen for a new or associated resource.
                if (_legacyKpis.Value)
                {
                    yield return new ResourceSelectionItem(this, ResourceCategory.Publish, ResourceSelectionDisplayTargets.NewResource | ResourceSelectionDisplayTargets.AssociateWithResource, 200);
                }
            }
        }
        public IconName IconName(ResourceProperties resourceProperties)
        {
            return IconNames.KpiEvent;
        }

        public MenuLevel MenuLevel(ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
        }
    }
}
