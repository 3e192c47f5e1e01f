/*
 * Builds the ribbon for SettingsExplorer: a Home tab holding a Settings Home item, shown only
 * while a settings widget is loaded, whose server postbacks go to the explorer's
 * Ribbon_SettingsHome. It reads the widget name from the explorer's state pocket using the shared
 * key, and the explorer marks this provider dirty whenever that name changes.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.OptionItemTypes.Home;
using Pelvazo.Web.Core;
using Pelvazo.UI.OptionItems;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.Settings
{
    [Serializable]
    internal class SettingsExplorerOptionProvider : ControlOptionProvider<SettingsExplorer>
    {
        public SettingsExplorerOptionProvider()
        {
        }

        /// <summary>
        /// The serialization constructor passes the state on to the base class, which
        /// [Serializable] deserialization needs.
        /// </summary>
        protected SettingsExplorerOptionProvider( System.Runtime.Serialization.SerializationInfo info , System.Runtime.Serialization.StreamingContext context ) : base( info , context )
        {
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions( SettingsExplorer control )
        {
            yield return new PelvazoOptionItemMapping( typeof ( SettingsHome ) , control.Ribbon_SettingsHome );
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            yield break;
        }

        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            return RibbonTabHome();
        }

        private IEnumerable<PelvazoOptionItemBase> RibbonTabHome()
        {
            // A missing or empty name means the home list is showing, and then no tab is returned
            // at all, not even an empty Home tab.
            var inSettings = ControlStatePocket[SettingsExplorer.StatePocketKeys.SettingsWidgetNameKey] as string ;
            if ( inSettings.IsNotEmpty() )
            {
                var ribbonTabHome = Home.CreateOptionItem();

                // Sort order 1 in the same group puts this item before the widget's Save item,
                // which has sort order 2.
                var settingsHome = new RibbonItem( EventHandlerLocation.Server )
                    {
                        Name = typeof ( SettingsHome ) ,
                        Text = SettingsText.Label_SettingsHome ,
                        ToolTip = SettingsText.ToolTip_SettingsHome ,
                        Group = UserControlText.Group_Settings ,
                        SortOrder = 1 ,
                        AllowUnlicensed = true ,
                        DisplayTargets = OptionDisplayTargets.Ribbon ,
                        ImageContentPath = PortalContent.Pages_Images_Settings_svg ,
                        IconName = IconNames.Save
                    };
                ribbonTabHome.Items.Add(settingsHome);

                yield return ribbonTabHome;
            }
        }
    }
}
