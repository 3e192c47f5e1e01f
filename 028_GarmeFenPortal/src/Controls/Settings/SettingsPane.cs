/*
 * Describes the settings portal pane. It creates the SettingsExplorer control and reads the pane's
 * title, image and icon from the explorer's per-page state pocket, using the keys the explorer
 * writes. The unsaved-changes flag is kept in a field switched by MarkAsSaved and MarkAsUnsaved.
 */
using System.Web.UI;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Settings;

namespace GarmeFen.Portal.Controls.Settings
{
    internal class SettingsPane : PortalPane
    {
        /// <summary>
        /// "PaneTitle" is the key that SettingsExplorer.TabTitle writes.
        /// </summary>
        public override string Title => GetStatePocketValue<string>( "PaneTitle" );

        public override string ToolTip => Title;

        public override string LegacyPaneHelpTag => "settings";

        public override ContentPath ImageContentPath => GetStatePocketValue<ContentPath>( "PaneImagePath" );

        public override IconName Icon => GetStatePocketValue<IconName>( SettingsExplorer.StatePocketKeys.PaneIconNameKey );

        public override PanedControl CreateControlInstance(TemplateControl container , string id )
        {
            var control = SettingsExplorer.CreateInstance( container );
            control.ID = id;
            return control;
        }

        public override void MarkAsSaved()
        {
            _unsavedChanges = false;
        }

        public override bool UnsavedChanges => _unsavedChanges;

        public override void MarkAsUnsaved()
        {
            _unsavedChanges = true;
        }

        private bool _unsavedChanges;

        private T GetStatePocketValue<T>( string key ) where T : class
        {
            // Until the explorer's pocket exists in session, every value reads as null.
            var statePocket = StaticStatePocketProvider.GetSafe( SettingsExplorer.StatePocketKeys.SettingsExplorerStatePocketKey );
            if ( statePocket.ExistsInSession() == false )
            {
                return null; 
            }

            return statePocket[key] as T;
        }
    }
}
