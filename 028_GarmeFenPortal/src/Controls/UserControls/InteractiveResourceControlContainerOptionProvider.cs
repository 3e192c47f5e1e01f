/*
 * Builds the ribbon option items for an interactive resource container. It first takes the items
 * of a resource option provider, which a factory resolved through the child control's state pocket
 * creates. It then appends a debug tab when the switches allow it. The view mode, resource
 * reference and option state handed to that factory are read from the control's own state pocket.
 * Separately, it maps ribbon item types to handler methods on the container, which run on
 * postback.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.Data;
using GarmeFen.Portal.OptionItemTypes.Debug;
using GarmeFen.Portal.OptionItemTypes.Home;
using GarmeFen.Portal.OptionItemTypes.Home.Printing;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using Pelvazo.Collections;
using Pelvazo.UI.OptionItems;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Serialization;
using Pelvazo.Web.Core.StyleSheets;
using GarmeFen.Portal.OptionItemTypes.Data.Attachments;

namespace GarmeFen.Portal.Controls.UserControls
{
    [Serializable]
    public class InteractiveResourceControlContainerOptionProvider : ControlOptionProvider<InteractiveResourceControlContainer>
    {
        public InteractiveResourceControlContainerOptionProvider()
        { }

        protected InteractiveResourceControlContainerOptionProvider(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        public override bool Advertising
        {
            get
            {
                // No child control yet, do not advertise anything
                return ChildStatePocketKey != null && base.Advertising;
            }
        }

        /// <summary>
        /// Key of the hosted child control's state pocket. While it is null nothing is advertised,
        /// and it is also the key used to look up the option provider factory.
        /// </summary>
        public string ChildStatePocketKey { get; set; }

        /// <summary>
        /// Resource items come first and the debug tab last. Without a factory the list holds at
        /// most the debug tab, and it can be empty.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            var items = new List<PelvazoOptionItemBase>();

            var provider = CreateOptionProvider();
            if (provider != null)
                items.AddRange(provider.Items);

            AddDebugTabItems(items);

            return items;
        }

        private ResourceOptionProvider CreateOptionProvider()
        {
            // Stays null if no factory is found for the child state pocket, and no resource items
            // are then added.
            ResourceOptionProvider provider = null;

            // The callback runs only when a factory is resolved for the child pocket, and it
            // replaces the null local with the created provider.
            FakeInjection.ForStatePocket(ChildStatePocketKey).With<ResourceOptionProviderFactory>(
                factory => provider = factory.Create(ResourceReference, ViewMode, ResourceOptionState));

            return provider;
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            yield break;
        }

        /// <summary>
        /// Each mapping ties an option item type to the container method that handles it on
        /// postback. The debug view mapping is listed even when the debug tab itself is not added.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(InteractiveResourceControlContainer control)
        {
            yield return new PelvazoOptionItemMapping(typeof(Save), control.Ribbon_Save);
            yield return new PelvazoOptionItemMapping(typeof(SaveAs), control.Ribbon_SaveAs);
            yield return new PelvazoOptionItemMapping(typeof(SaveAndClose), control.Ribbon_SaveAndClose);
            yield return new PelvazoOptionItemMapping(typeof(Email), control.Ribbon_Email);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Home.Printing.Orientation), control.Ribbon_Printing_Orientation);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Home.Printing.PageSize), control.Ribbon_Printing_PageSize);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Home.Printing.Margins), control.Ribbon_Printing_Margins);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Home.Printing.PageNumbers), control.Ribbon_PageNumbering);
            yield return new PelvazoOptionItemMapping(typeof(SetAsHomePage), control.Ribbon_SetAsHomepage);
            yield return new PelvazoOptionItemMapping(typeof(SetAsFavorite), control.Ribbon_SetAsFavorite);
            yield return new PelvazoOptionItemMapping(typeof(EditTitle), control.Ribbon_EditTitle);
            yield return new PelvazoOptionItemMapping(typeof(RefreshData), control.Ribbon_RefreshData);
            yield return new PelvazoOptionItemMapping(typeof(ChangeDataSource), control.Ribbon_ChangeCube);
            yield return new PelvazoOptionItemMapping(typeof(ApplyTheme), control.Ribbon_ApplyTheme);
            yield return new PelvazoOptionItemMapping(typeof(ApplyColor), control.Ribbon_ApplyColor);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Debug.ViewResourceXml), control.Ribbon_DebugViewResourceXml);
        }

        void AddDebugTabItems(List<PelvazoOptionItemBase> items)
        {
            // The tab is added only when the debug ribbon switch is on and the new UI switch is
            // off. With either switch in any other state, the list is left unchanged.
            if (!PortalSwitch.DebugRibbon.Enabled || CoreSwitch.NewUI.Enabled)
                return;

            // Container tab with no handler of its own, shown only on the ribbon. It is placed
            // among the other tabs by sort order 100.
            var ribbon = new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(Debug),
                Text = "Debug",
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 100
            };

            // Its handler runs on the client, so no postback is involved.
            var downloadable = new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(ViewResourceXml),
                Text = "Download resource XML",
                ToolTip = "Download the current resource's XML to a file",
                ImageContentPath = PortalContent.Controls_UserControls_Images_Debug_svg
            };
            ribbon.Items.Add(downloadable);

            items.Add(ribbon);
        }

        /// <summary>
        /// The pocket must hold a ResourceControlType under "ViewMode", because the direct cast
        /// fails when the entry is missing or of another type.
        /// </summary>
        private ResourceControlType ViewMode { get { return (ResourceControlType)ControlStatePocket["ViewMode"]; } }
        private IResourceReference ResourceReference { get { return (IResourceReference)ControlStatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey]; } }
        /// <summary>
        /// A missing or mistyped entry yields a fresh default state on each read, and that state is
        /// not stored back into the pocket.
        /// </summary>
        private ResourceOptionState ResourceOptionState { get { return ControlStatePocket["ResourceOptionState"] as ResourceOptionState ?? new ResourceOptionState(); } }
    }
}
