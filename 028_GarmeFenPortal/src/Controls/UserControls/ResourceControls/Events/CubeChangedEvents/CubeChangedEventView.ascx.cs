/*
 * Shows a cube-changed event in design mode and tells the portal how to present it. The partial
 * control casts its ResourceInstance to OlapEvent and, when that event has a connection, fills
 * four literals: the server caption, the database name, the cube caption, and a formatted
 * last-update time. The view class supplies the user control path, icon, menu level and selection
 * entry for the same event type. Both classes report the control's static stylesheet list, which
 * is empty.
 */
using Pelvazo.Collections;
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Events;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.CubeChangedEvents
{
    public partial class CubeChangedEventView : InteractiveResourceControl<CubeChangedEvent>
    {
        public static IEnumerable<String> StyleSheets
        {
            get
            {
                return Array.Empty<String>();
            }
        }

        public override IEnumerable<string> ResourceStyleSheets
        {
            get
            {
                return StyleSheets;
            }
        }

        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);

            // A resource that has never been persisted is flagged as unsaved as soon as the
            // control initialises.
            if (ResourceInstance.IsPersisted == false)
            {
                ResourceInstance.MarkAsUnsaved();
            }
        }

        internal override void PopulateControlValues()
        {
            // Without a connection none of the four literals is set, and the last-update lookup,
            // which needs the connection, is skipped as well.
            if (((OlapEvent)ResourceInstance).Connection != null)
            {
                dataSource.Text = Pelvazo.Helpers.JavaScriptHelper.EscapeForHtml(((OlapEvent)ResourceInstance).Connection.ServerConnectionInfo.Caption.Value);
                database.Text = ((OlapEvent)ResourceInstance).Connection.DatabaseName;
                cube.Text = Pelvazo.Query.CubeDefinitionFactory.GetCubeDef(((OlapEvent)ResourceInstance).Connection).Caption;

                lastChanged.Text = LastActionTime();
            }
        }

        private String LastActionTime()
        {
            // Each call builds a new AMO data manager for the event's connection, fetches the
            // cube's last-updated time and renders it as HTML in short date and short time form.
            var last = Pelvazo.Web.Core.DateTimeHtmlConversion.DateTimeHtml(AmoDataManagerFactory.CreateAmoDataManager(((OlapEvent)ResourceInstance).Connection).FetchCubeLastUpdated(),Pelvazo.Web.Core.DateTimeFormat.ShortDateShortTime);
            return last;
        }

        /// <summary>
        /// A connection change only requests an update of this control; the literals are not
        /// refilled here.
        /// </summary>
        internal override void ConnectionChanged()
        {
            this.RequestUpdate();
        }

        public override Type DefaultRibbonTab
        {
            get
            {
                return typeof(Portal.OptionItemTypes.Tabs.Data);
            }
        }

        protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
        {
            get
            {
                // Pairs the client script type, named by this class's full CLR name, with the
                // control's ClientID.
                return new ExtractableScriptControlDescriptor(typeof(CubeChangedEventView).FullName, ClientID);
            }
        }
    }

    /// <summary>
    /// One shared instance is registered under both view interfaces.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
    public class CubeChangedEventResourceView
        : InteractiveResourceView<CubeChangedEvent>
        , IWebFormsResourceView
        , IResourceView
    {
        public override IEnumerable<string> ResourceStyleSheets
        {
            get { return CubeChangedEventView.StyleSheets; }
        }


        public override IEnumerable<ResourceControlType> AdvertisedViewModes
        {
            get
            {
                // Only design mode is offered, which matches DesignUserControlPath being the sole
                // control path given.
                return ResourceControlType.Design.YieldToEnumerable();
            }
        }

        public override string DesignUserControlPath
        {
            get
            {
                return ResourceControl.ResourceControlPath("Events/CubeChangedEvents/CubeChangedEventView.ascx");
            }
        }

        protected override ContentPath DefaultIconPath
        {
            get { return PortalContent.Controls_UserControls_ResourceControls_Events_CubeChangedEvents_CubeChangedEvent_svg; }
        }

        public Boolean CanSave { get { return true; } }

        public Boolean AllowSaveAs { get { return true; } }
        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get
            {
                // Yields a single selection entry in the Publish category for all display targets,
                // passing 200 as given.
                yield return new ResourceSelectionItem(this, ResourceCategory.Publish, ResourceSelectionDisplayTargets.All, 200);
            }
        }

        public Pelvazo.Web.Core.IconName IconName(ResourceProperties resourceProperties)
        {
            return IconNames.CubeChangedEvent;
        }

        // The resource properties are ignored, so every cube-changed event gets the same menu
        // level.
        public MenuLevel MenuLevel(ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
        }
    }
}
