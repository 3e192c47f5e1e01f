/*
 * Describes how report packs appear and behave in the portal, and every member returns a fixed
 * answer. The stylesheets come from ReportPackView. The interactive and design modes load the same
 * ReportPackView.ascx control. One selection item puts report packs in the Report category on the
 * Ribbon. The icon and menu level ignore the resource properties passed in, and saving and Save As
 * are always allowed.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Resources.ReportPacks;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using ReportPackType = GarmeFen.Resources.ReportPacks.ReportPack;
using UIText = GarmeFen.Portal.Controls.UserControls.UserControlText;
using PelvazoText = GarmeFen.Portal.Controls.UserControls.ResourceControls.ResourceControlText;
using IconNames = Pelvazo.Web.Core.IconNames;
using CorePortalContent = GarmeFen.Portal.PortalContent;

using GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportPacks;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportPacks
{
    /// <summary>
    /// The container registers one shared instance under both view interfaces, so the class must
    /// hold no per-request or per-resource state.
    /// </summary>
    [Autofac.AttributeExtensions.SingleInstance(As=new Type[]{typeof(Pelvazo.Web.Core.Resources.IResourceView), typeof(Pelvazo.Web.Core.Resources.IWebFormsResourceView)})]
    public class ReportPackResourceView : InteractiveResourceView<ReportPackType>, IWebFormsResourceView
    {
        public override IEnumerable<string> ResourceStyleSheets
        {
            get { return ReportPackView.StyleSheets; }
        }

        public override bool ConsumerViewSupported
        {
            get { return true; }
        }

        public override string InteractiveUserControlPath
        {
            // This returns the design path, so the interactive view and the design view load the
            // same user control.
            get { return DesignUserControlPath; }
        }

        public override string DesignUserControlPath
        {
            get { return ResourceControl.ResourceControlPath("ReportPacks/ReportPackView.ascx"); }
        }

        public override IEnumerable<ResourceControlType> AdvertisedViewModes
        {
            // Both Interactive and Interact are advertised, and the same control backs each of
            // them.
            get { return new []{ResourceControlType.Interactive, ResourceControlType.Interact}; }
        }

        protected override Pelvazo.Web.Core.ContentPath DefaultIconPath
        {
            get { return CorePortalContent.Images_Sprited_reportpack_svg; }
        }

        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
        {
            get
            {
                // This yields a single item, placed in the Report category and shown only on the
                // Ribbon.
                yield return
                    new ResourceSelectionItem(this, Pelvazo.Web.Core.ResourceCategory.Report,
                                              ResourceSelectionDisplayTargets.Ribbon, 80, "r");
            }
        }

        // The argument is unused, so every report pack gets the same icon whatever its properties.
        public Pelvazo.Web.Core.IconName IconName(GarmeFen.Core.Resources.ResourceProperties resourceProperties)
        {
            return IconNames.Reportpack;
        }

        public MenuLevel MenuLevel(GarmeFen.Core.Resources.ResourceProperties resourceProperties)
        {
            return Pelvazo.Web.Core.Resources.MenuLevel.LessFrequent;
        }
        // Save and Save As are always permitted for report packs.
        public bool CanSave
        {
            get { return true; }
        }
        public bool AllowSaveAs
        {
            get { return true; }
        }
        
    }
}
