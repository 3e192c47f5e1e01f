/*
 * Builds the option menu for a KPI view control and wires each option to its handlers. Init takes
 * an organization-scoped profile from the control's state pocket. GetItems hands that profile to a
 * KpiOptionProvider, together with the KPI resource read from the same pocket and a controller's
 * theme manager, and that provider builds the menu items. GetPostbackActions ties each option item
 * type to a handler on the KpiView, and GetClientEventMappings adds one client-side mapping to the
 * base set.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using GarmeFen.Portal.Controls;
using Pelvazo.UI.OptionItems;
using GarmeFen.Resources;
using GarmeFen.Portal.Modules;
using GarmeFen.Core.Security;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Kpis;
using GarmeFen.Portal.OptionItemTypes.Data;
using GarmeFen.Portal.OptionItemTypes.Colors;
using GarmeFen.Portal.OptionItemTypes.Gauge;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis
{
    [Serializable]
    public class KpiViewOptionProvider : ControlOptionProvider<KpiView>
    {
        /// <summary>
        /// Assigned only by the callback registered in Init, so it stays null until that callback
        /// has run, and GetItems then passes that null on.
        /// </summary>
        private IOrganizationScopedProfile _profile;

        public KpiViewOptionProvider()
        {

        }

        /// <summary>
        /// Deserialization constructor; it only forwards to the base and sets no field of its own.
        /// </summary>
        protected KpiViewOptionProvider(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override void Init()
        {
            // The base initialization runs first, before the profile callback is registered.
            base.Init();
            // The lambda is the only place that writes _profile.
            FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey)
                .With<IOrganizationScopedProfile>(x => _profile = x);
        }

        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            // A new controller is built on each call from the pocket key, and only its
            // ThemeManager is used here.
            var controller = new KpiController(ControlStatePocket.StatePocketKey);
            var dataModelOptionProvider = new KpiOptionProvider(ResourceInstance, controller.ThemeManager, _profile);
            // The items come straight from KpiOptionProvider, so this class adds no items of its
            // own.
            return (dataModelOptionProvider.Items());
        }

        /// <summary>
        /// Returns an empty sequence, so no option item reaches a controller action through this
        /// provider.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            //No Controller actions exist for this userControl
            yield break;
        }

        public override IEnumerable<ClientEventMapping> GetClientEventMappings(System.Web.UI.Control control)
        {
            // Append places the toggleAnchorPlaceholder mapping after the base mappings, so those
            // are kept rather than replaced.
            return base.GetClientEventMappings(control).Append(
                new ClientEventMapping(control, "toggleAnchorPlaceholder", typeof(ToggleAnchorPlaceholder))
                );
        }

        /// <summary>
        /// Each mapping pairs an option item type with the KpiView method that handles its
        /// postback, and they are yielded lazily in this order.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(KpiView control)
        {
            yield return new PelvazoOptionItemMapping(typeof(PreviousMember), control.PreviousMember_Action);
            yield return new PelvazoOptionItemMapping(typeof(ParallelMember), control.ParallelMember_Action);
            
            yield return new PelvazoOptionItemMapping(typeof (ShowSlicersInline), control.ToggleShowSlicersInline_Action);
            
            yield return new PelvazoOptionItemMapping(typeof (LegendPlacementSubitem), control.ToggleLegendPositionChange_Action);
            yield return new PelvazoOptionItemMapping(typeof (LessIsBetter), control.ToggleLessIsBetter_Action);
            yield return new PelvazoOptionItemMapping(typeof (ResetGauge), control.ResetGauge_Action);
            yield return new PelvazoOptionItemMapping(typeof (ZoomFactor), control.ZoomFactor_Action);
            yield return new PelvazoOptionItemMapping(typeof (HistoryPoints), control.HistoryPoints_Action);
            yield return new PelvazoOptionItemMapping(typeof (GaugeStyleSubitem), control.StyleItem_Click);
            yield return new PelvazoOptionItemMapping(typeof (ShowTickLabels), control.ToggleShowTickLabels_Action);
            yield return new PelvazoOptionItemMapping(typeof (NumberMajorTicks), control.NumMajorTicks_Action);
            yield return new PelvazoOptionItemMapping(typeof(NumberMediumTicks), control.NumMediumTicks_Action);
            yield return new PelvazoOptionItemMapping(typeof(NumberMinorTicks), control.NumMinorTicks_Action);
            yield return new PelvazoOptionItemMapping(typeof (LabelFontSize), control.LabelFontSize_Action);
            yield return new PelvazoOptionItemMapping(typeof(ShowNumeric), control.ToggleShowNumeric_Action);
            yield return new PelvazoOptionItemMapping(typeof (NumericFormat), control.FormatChanged_Action);
            yield return new PelvazoOptionItemMapping(typeof (NumericDecimalDigitCount), control.NumericDecimalDigitCount_Action);
            yield return new PelvazoOptionItemMapping(typeof (CurrencyFormat), control.CurrencyChanged_Action);
            // Every gauge color item from here through the second TickMarks entry routes to the
            // same Color_Action delegate, so that one handler serves all of these types.
            yield return new PelvazoOptionItemMapping(typeof (InnerBackground), control.Color_Action);
            yield return new PelvazoOptionItemMapping(typeof(OuterBackground), control.Color_Action);
            yield return new PelvazoOptionItemMapping(typeof(BestCase), control.Color_Action);
            yield return new PelvazoOptionItemMapping(typeof(WorstCase), control.Color_Action);
            yield return new PelvazoOptionItemMapping(typeof(ActualIndicator), control.Color_Action);
            yield return new PelvazoOptionItemMapping(typeof(PreviousIndicator), control.Color_Action);
            yield return new PelvazoOptionItemMapping(typeof(TargetIndicator), control.Color_Action);
            yield return new PelvazoOptionItemMapping(typeof (TickMarks), control.Color_Action);
            yield return new PelvazoOptionItemMapping(typeof (AdditionalIndicator), control.Color_Action);
            yield return new PelvazoOptionItemMapping(typeof (TickMarks), control.Color_Action);
            // The three numeric display colors share NumericColor_Action instead, which keeps them
            // apart from the gauge colors above.
            yield return new PelvazoOptionItemMapping(typeof (NumericInnerBackground), control.NumericColor_Action);
            yield return new PelvazoOptionItemMapping(typeof (NumericOuterBackground), control.NumericColor_Action);
            yield return new PelvazoOptionItemMapping(typeof (Digit), control.NumericColor_Action);
        }

        private Kpi ResourceInstance
        {
            // Read again on each access: the pocket entry is cast to IResourceReference, then its
            // ResourceForWrite is cast to Kpi. Either cast throws InvalidCastException if the
            // stored object is of another type.
            get { return (Kpi)((IResourceReference)ControlStatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey]).ResourceForWrite; }
        }
    }
}
