/*
 * Describes the configured-cube resource type, with a single view control used for both design and
 * interactive modes. Saving and save-as are allowed. A selection entry is offered only while the
 * legacy cube configuration setting is on.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.TreeViews.DimensionTrees;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.CubeConfiguration;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CubeConfiguration
{
    /// <summary>
    /// One shared instance is registered under both IResourceView and IWebFormsResourceView, so
    /// both lookups return this object.
    /// </summary>
    [SingleInstance(As = new []{typeof(IResourceView), typeof(IWebFormsResourceView)})]
    public class CubeConfigurationResourceView : InteractiveResourceView<ConfiguredCube>, IWebFormsResourceView
    {
        private readonly LegacyCubeConfigurations _legacyCubeConfigurations;

        public CubeConfigurationResourceView(LegacyCubeConfigurations legacyCubeConfigurations)
        {
            _legacyCubeConfigurations = legacyCubeConfigurations;
        }

        // Reuses the static style-sheet list of CubeConfigurationView, so the resource view and
        // the control always report the same sheets.
        public override IEnumerable<string> ResourceStyleSheets => CubeConfigurationView.StyleSheets;
        public override IEnumerable<ResourceControlType> AdvertisedViewModes => new[] { ResourceControlType.Design };

        public override string DesignUserControlPath => ResourceControl.ResourceControlPath("CubeConfiguration/CubeConfigurationView.ascx");

        //legacy cubes are broken virtually always on the interactive side. Always edit.
        public override string InteractiveUserControlPath => DesignUserControlPath;

        protected override ContentPath DefaultIconPath => PortalContent.Controls_TreeViews_DimensionTrees_Images_Cube_svg;

        public bool CanSave => true;
        public bool AllowSaveAs => true;

        // Written as an iterator, so _legacyCubeConfigurations.Value is read each time the
        // sequence is enumerated rather than once. When the setting is false, the sequence is
        // empty and this resource type gets no selection entry. When it is true, the sequence
        // holds exactly one item, in the Configuration category, that targets
        // AssociateWithResource only.
        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get { if (_legacyCubeConfigurations.Value) { yield return new ResourceSelectionItem(this, ResourceCategory.Configuration, ResourceSelectionDisplayTargets.AssociateWithResource, 200); } }
        }

        public IconName IconName(ResourceProperties resourceProperties) => Pelvazo.Web.Core.IconNames.Cube;
        public MenuLevel MenuLevel(ResourceProperties resourceProperties) => Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;

    }
}
