/*
 * Hosts the settings pane, showing either the SettingsDisplay home list or a single
 * SettingsControl loaded by path, depending on the name kept in the state pocket. A home-list
 * selection, the widget's Close event and the ribbon's Settings Home item all go through
 * ChangeSettingsWidget, which stores the title and path, flags the content for rebuilding and
 * marks the option provider dirty. LoadSettingsWidget builds the content in OnInit and again in
 * OnPreRender, so a change made while handling a postback shows in the same response. Leaving a
 * widget that has unsaved changes brings up a Yes/No/Cancel popup. State is kept in a per-page
 * state pocket that SettingsPane and SettingsExplorerOptionProvider read with the same keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.StyleSheets;
using IStyleSheet = Pelvazo.Web.Core.StyleSheets.IStyleSheet;
using Pelvazo.Text;
using Pelvazo.Web.Core.Settings;

namespace GarmeFen.Portal.Controls.Settings
{
    public class SettingsExplorer : PanedControl , ICanHasStatePocket, IProvidesStatePocketKeys, ICanBeSavedControl
    {
        #region State Pocket Keys


        internal static class StatePocketKeys
        {
            private const string SettingsExplorerBaseKey = "8D64B4D9-B8C1-4925-BF11-C107858E5931";
            /// <summary>
            /// nameof gives "PaneTitle", the literal that TabTitle and SettingsPane also use.
            /// </summary>
            internal const string PaneTitle = nameof ( PaneTitle );
            internal const string PaneImagePathKey = "PaneImagePath";
            internal const string PaneIconNameKey = "PaneIconName";
            internal const string SettingsWidgetNameKey = "LoadedSettingsControl";


            /// <summary>
            /// Appending PageKey.Current gives every page its own explorer state pocket.
            /// </summary>
            public static string SettingsExplorerStatePocketKey => SettingsExplorerBaseKey + PageKey.Current;
        }

        #endregion State Pocket Keys

        public static SettingsExplorer CreateInstance( TemplateControl templateControl )
        {
            return (SettingsExplorer)templateControl.LoadControl( "~/Controls/Settings/SettingsExplorer.ascx" );
        }

        /// <summary>
        /// The option provider is found through this control's state pocket key.
        /// </summary>
        private SettingsExplorerOptionProvider MyOptionProvider => OptionProviderService.FromStatePocketKey<SettingsExplorerOptionProvider>( StatePocket.StatePocketKey );

        private const string _settingsDisplayControlPath = "~/Controls/Settings/SettingsDisplay.ascx";

        private ModalPopupContainer _confirmClosePopup;
        private const string CloseSettingsControlOnSaveKey = "CloseSettingsControlOnSaveKey";
        private SettingsControl _settingsControl;
        private bool _settingsWidgetDirty;

        protected PelvazoUpdatePanel SettingsUpdatePanel;
        protected HtmlGenericControl settingsContentPlaceHolder;

        public string TabTitle {
            get { return StatePocket["PaneTitle"] as string; }
            set { StatePocket["PaneTitle"] = value; }
        }


        /// <summary>
        /// Set only when the close prompt is answered Yes, and cleared by ChangeSettingsWidget.
        /// </summary>
        private bool CloseSettingsControlOnSave
        {
            get { return StatePocket[CloseSettingsControlOnSaveKey] as bool? ?? false; }
            set { StatePocket[CloseSettingsControlOnSaveKey] = value; }
        }

        protected override Type PreferredRibbonTab => typeof( OptionItemTypes.Tabs.Home );

        public override string StatePocketKey
        {
            get { return StatePocketKeys.SettingsExplorerStatePocketKey; }
            // The key comes from the page key, so assigning it is refused.
            protected set { throw new NotSupportedException (); }
        }



        protected override void OnInit(EventArgs e )
        {
            base.OnInit( e );

            // Binding on each init gives the provider this request's instance for its
            // Ribbon_SettingsHome mapping.
            MyOptionProvider.Bind( this );
            PaneClosed += Settings_PaneClosed;

            // On first load the home list is chosen, with the Menu_Settings title.
            if ( FirstTimeLoaded )
            {
                ChangeSettingsWidget( null , UserControlText.Menu_Settings );
            }

            // Built during init so the widget exists to raise its own postback events, such as
            // Save.
            LoadSettingsWidget();

            // Recreated on every init with a fixed ID, so its Closed event is raised on the
            // postback that answers it.
            _confirmClosePopup = new ModalPopupContainer
                {
                    ControlType = typeof ( SimpleMessageBox ) ,
                    ID = "SettingsControlConfirmClosePopup"
                };

            _confirmClosePopup.Closed += ConfirmClosePopup_Closed;
            Controls.Add( _confirmClosePopup );
        }

        protected override void OnPreRender( EventArgs e )
        {
            base.OnPreRender( e );

            LoadSettingsWidget();
        }


        private void SettingsDisplay_SettingSelected(object sender, SettingsTabChangeEventArgs e )
        {
            ChangeSettingsWidget( e.WebFormsControl , e.TabTitle );
        }

        private void SettingsControl_Close( object sender , EventArgs e )
        {
            ChangeSettingsWidget( null , UserControlText.Menu_Settings );
        }

        protected void ConfirmClosePopup_Closed( object sender , ModalPopupClosedEventArgs e )
        {
            var messageBoxArgs = e as SimpleMessageBoxClosedEventArgs;

            // Cancel, or arguments that are not message-box arguments, leave the widget open and
            // unchanged.
            if ( messageBoxArgs == null || messageBoxArgs.PredefinedAction == SimpleMessageBoxOptions.Cancel )
            {
                return;
            }
            else if ( messageBoxArgs.PredefinedAction == SimpleMessageBoxOptions.Yes )
            {
                // With the flag set, SettingsControl_OnSave closes the widget once the save raises
                // OnSave.
                CloseSettingsControlOnSave = true;
                _settingsControl.Save();
            }
            else if ( messageBoxArgs.PredefinedAction == SimpleMessageBoxOptions.No )
            {
                _settingsControl.InvokeClose( this );
            }
        }


        private void SettingsControl_OnSave(object sender , EventArgs e )
        {
            // The widget is closed either after a Yes answer or when it asked to close on save.
            // The pane itself closes only in the second case, for example through
            // RequestSaveAndClose.
            if ( CloseSettingsControlOnSave || _settingsControl.CloseSettingsOnSave )
            {
                _settingsControl.InvokeClose( this );
            }

            if ( _settingsControl.CloseSettingsOnSave )
            {
                InvokeClosePane();
            }
        }

        internal void Settings_PaneClosed( object sender , EventArgs e )
        {
            // Null when no widget was loaded in this request.
            _settingsControl?.InvokeClose( this );
        }

        internal void Ribbon_SettingsHome( object sender , Pelvazo.UI.OptionItems.OptionItemEventArgs e )
        {
            // With no widget loaded, the home list is reset. With unsaved changes, the user is
            // prompted. Otherwise the widget is closed directly.
            if ( _settingsControl == null)
            {
                ChangeSettingsWidget( null , UserControlText.Menu_Settings );
            }
            else if ( PaneController.ActiveHasChanged )
            {
                PromptAndClose();
            }
            else
            {
                _settingsControl.InvokeClose( this );
            }
        }
        #region Load Settings Control
        /// <summary>
        /// Null or empty selects the SettingsDisplay home list; any other value is the path given
        /// to LoadControl.
        /// </summary>
        private string SettingsWidgetName
        {
            // Uses the key SettingsWidgetNameKey ("LoadedSettingsControl");
            // SettingsExplorerOptionProvider reads it by the same key.
            get { return StatePocket[StatePocketKeys.SettingsWidgetNameKey] as string; }
            set { StatePocket[StatePocketKeys.SettingsWidgetNameKey] = value; }
        }
        /// <summary>
        /// Read back by SettingsPane for the tab image.
        /// </summary>
        private Pelvazo.Web.Core.ContentPath TabImagePath
        {
            get { return StatePocket[StatePocketKeys.PaneImagePathKey] as ContentPath; }
            set { StatePocket[StatePocketKeys.PaneImagePathKey] = value; }
        }

        private IconName TabIconName
        {
            get { return StatePocket[StatePocketKeys.PaneIconNameKey] as IconName; }
            set { StatePocket[StatePocketKeys.PaneIconNameKey] = value; }
        }

        private void ChangeSettingsWidget( string controlName , string tabTitle )
        {
            TabTitle = tabTitle;
            SettingsWidgetName = controlName;
            // Kept per request only, so it tells the next LoadSettingsWidget call in this request
            // to replace the content.
            _settingsWidgetDirty = true;

            // The new page starts clean, so returning home does not prompt for changes from the
            // previous page, and a Yes given there does not close a later page on save.
            PaneController.ActiveHasChanged = false;
            CloseSettingsControlOnSave = false;

            // the pane state has changed, so the portal pane tabs are refreshed
            EventManager.Current.InvokePortalPaneCollectionChanged( this );
            // The ribbon is rebuilt because the Settings Home item exists only while a widget name
            // is set.
            MyOptionProvider.MarkAsDirty();
        }

        private void LoadSettingsWidget()
        {
            // The old controls' state pockets are cleared recursively before the controls are
            // removed, so a newly loaded control under the same key starts without stale state.
            if ( _settingsWidgetDirty )
            {
                settingsContentPlaceHolder.RequestUpdate();
                foreach ( var control in settingsContentPlaceHolder.Controls.OfType<BaseControl>() )
                {
                    StaticStatePocketProvider.GetSafe( control.StatePocketKey ).ClearRecursively();
                }
                settingsContentPlaceHolder.Controls.Clear();
            }

            // On the PreRender call with no change, the content built in OnInit is kept.
            if ( settingsContentPlaceHolder.Controls.Count > 0 )
            {
                return;
            }

            if ( SettingsWidgetName.IsNotEmpty() )
            {
                // Any path that does not load a SettingsControl throws.
                _settingsControl = LoadControl( SettingsWidgetName ) as SettingsControl;
                if ( _settingsControl == null )
                {
                    throw new InvalidOperationException( "Loaded Control is not a Settings Control" );
                }

                // A fixed ID keeps the widget's naming stable across postbacks, so its events map
                // back to it.
                _settingsControl.ID = "settingsWidget";
                _settingsControl.Close += SettingsControl_Close;
                _settingsControl.OnSave += SettingsControl_OnSave;
                settingsContentPlaceHolder.Controls.Add( _settingsControl );
                TabImagePath = PortalContent.Pages_Images_Settings_svg;
                TabIconName = Pelvazo.Web.Core.IconNames.Settings;
            }
            else
            {
                // The home list is wired to SettingsDisplay_SettingSelected so that a selection
                // swaps in the chosen widget.
                var settingsControl = (SettingsDisplay)LoadControl( _settingsDisplayControlPath );
                settingsControl.ID = "settingsDisplay";
                settingsControl.SettingSelected += SettingsDisplay_SettingSelected;
                settingsContentPlaceHolder.Controls.Add( settingsControl );
                TabImagePath = PortalContent.Pages_Images_Settings_svg;
                TabIconName = Pelvazo.Web.Core.IconNames.Settings;
            }
        }

        #endregion
        #region Close Settings Pane

        private void PromptAndClose()
        {
            _confirmClosePopup.Show( new SimpleMessageBoxDisplayArgs
                {
                    Title = UserControlText.Title_UnsavedChanges ,
                    Message = SettingsText.Message_ConfirmCloseCurrentSettingsPage ,
                    PredefinedOptions = SimpleMessageBoxOptions.Yes
                                       | SimpleMessageBoxOptions.No
                                       | SimpleMessageBoxOptions.Cancel
                } );
        }

        #endregion Close Settings Pane



        public override IEnumerable<IStyleSheet> ContentStyleSheets
        {
            get { yield break; }
        }

        /// <summary>
        /// With a widget loaded, its close-on-save flag is set before saving, so OnSave closes both
        /// the widget and the pane. With no widget, the pane closes at once.
        /// </summary>
        public void RequestSaveAndClose()
        {
            if ( _settingsControl != null )
            {
                _settingsControl.CloseSettingsOnSave = true;
                _settingsControl.Save();
            }
            else
            {
                InvokeClosePane();
            }
        }
    }
}
