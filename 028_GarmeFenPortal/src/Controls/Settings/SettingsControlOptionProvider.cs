/*
 * Supplies the ribbon for a SettingsControl: a Home tab that carries a server-side Save item
 * unless the control's state pocket marks it read-only. Postbacks from that item are mapped to the
 * control's Ribbon_Save handler, and no controller actions are registered.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.OptionItemTypes.Home;
using Pelvazo.Web.Core;
using Pelvazo.UI.OptionItems;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using Pelvazo.Primitives;

namespace GarmeFen.Portal.Controls.Settings
{
    [Serializable]
    public class SettingsControlOptionProvider : ControlOptionProvider<SettingsControl>
    {
        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions( SettingsControl control )
        {
            // The mapping is keyed by typeof(SaveSettings), the same type used as the Name of the
            // Save item built in RibbonHome.
            yield return new PelvazoOptionItemMapping( typeof ( SaveSettings ), control.Ribbon_Save );
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            yield break;
        }

        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            return RibbonHome();
        }

        private bool ReadOnly
        {
            // A missing or non-bool "ReadOnly" entry falls back to false, so the Save item is
            // shown by default.
            get { return ControlStatePocket["ReadOnly"] as bool? ?? false; }
        }

        private IEnumerable<PelvazoOptionItemBase> RibbonHome()
        {
            var ribbonTabHome = Home.CreateOptionItem();

            // A read-only control still gets the Home tab, only without the Save item.
            if ( ReadOnly == false )
            {
                var saveChanges = new RibbonItem( EventHandlerLocation.Server )
                    {
                        Name = typeof ( SaveSettings ) ,
                        Text = SettingsText.Menu_Save ,
                        Group = UserControlText.Group_Settings ,
                        SortOrder = 2 ,
                        DisplayTargets = OptionDisplayTargets.Ribbon | OptionDisplayTargets.QuickAccess ,
                        IconClass = PortalContent.Pages_Images_Save_svg.CssClass() ,
                        AllowUnlicensed = true,
                        Shortcuts = new List<string> { "ctrl+s" },
                        IconName = IconNames.Save
                    };

                ribbonTabHome.Items.Add( saveChanges );
            }

            yield return ribbonTabHome;
        }
    }
}
