/*
 * Renders the settings home page: a DataList of settings groups, with each group's tasks drawn as
 * link buttons, and sends a clicked button back to that task's Action along with this control and
 * the task's pane info. The public pane methods then either raise SettingSelected, so a listener
 * can swap the shown widget, or open or switch a pane through the current page's
 * MultipaneViewController. The control also registers as an ASP.NET AJAX script control. Its
 * client component receives the navigation config, the event mappings for client-handled tasks and
 * the log route URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using JetBrains.Annotations;
using GarmeFen.Portal.Modules;
using Pelvazo.Web.Core.Settings;

namespace GarmeFen.Portal.Controls.Settings
{
    public class SettingsDisplay : BaseControl, IScriptControl, ISettingsPageChanger
    {
        /// <summary>
        /// Queried afresh in Page_Init, ItemCommand and ClientEventMappings rather than cached, so
        /// each use sees what the provider returns at that moment.
        /// </summary>
        private ISettingsGroupsProvider _settingsGroupsProvider;
        protected DataList SettingsDataList;
        internal event EventHandler<SettingsTabChangeEventArgs> SettingSelected;

        public SettingsDisplay()
        {
            // Page_Init dereferences this provider, so the injection callback must have assigned
            // it during construction.
            FakeInjection.Construct.With<ISettingsGroupsProvider>( settingsGroupsProvider => _settingsGroupsProvider = settingsGroupsProvider );
        }

        protected void Page_Init( object sender , EventArgs e )
        {
            // Rebinding on every request, postbacks included, recreates the link buttons added in
            // ItemDataBound before postback events run, so a click can reach
            // SettingsDataList_ItemCommand.
            SettingsDataList.DataSource = _settingsGroupsProvider.Groups();
            SettingsDataList.DataBind();
        }


        protected override void OnPreRender( EventArgs e )
        {
            base.OnPreRender( e );

            // ScriptManager expects script controls to register in PreRender before their
            // descriptors are registered in Render; the page must have a ScriptManager.
            ScriptManager.GetCurrent( Page ).RegisterScriptControl( this );
        }

        protected override void Render( HtmlTextWriter writer )
        {
            ScriptManager.GetCurrent( Page ).RegisterScriptDescriptors( this );
            // The element id is ClientID, the same id given to the script descriptor, so the
            // client component binds to this element.
            writer.AddAttribute( HtmlTextWriterAttribute.Id , ClientID );
            writer.AddAttribute( HtmlTextWriterAttribute.Name , UniqueID );
            writer.AddAttribute( HtmlTextWriterAttribute.Class , "ControlView" );

            base.Render( writer );
        }

        protected void SettingsDataList_ItemDataBound( object sender , DataListItemEventArgs e )
        {
            // Items whose data is not a SettingsGroupItem, such as header or footer items with no
            // data, are skipped.
            if ( e.Item.DataItem is SettingsGroupItem )
            {
                var item = e.Item.DataItem as SettingsGroupItem;
                var table = e.Item.FindControl( "taskTable" ) as Table;

                // If the item template has no "taskTable", the group shows no tasks.
                if ( item == null || table == null )
                    return;

                // Each task gets its own row and cell. The task Id is both the CommandName that
                // ItemCommand searches by and a CSS class, which is the CssClass that
                // ClientEventMappings pairs with a client function.
                foreach ( var task in item.Items )
                {
                    var row = new TableRow();
                    table.Controls.Add( row );
                    var cell = new TableCell();
                    row.Controls.Add( cell );
                    var button = new LinkButton
                        {
                            Text = task.PaneInfo.Title
                            ,
                            Attributes = { ["class"] = "SettingsTask ui-text ui-link " + task.Id }
                            ,
                            CommandName = task.Id
                        };

                    cell.Controls.Add( button );
                }
            }
        }

        protected void SettingsDataList_ItemCommand( object sender , DataListCommandEventArgs e )
        {
            // Searches every group for the Id, and the first match wins if Ids repeat. If nothing
            // matches, the click does nothing.
            var task = _settingsGroupsProvider.Groups()
                                              .SelectMany( g => g.Items )
                                              .FirstOrDefault( i => i.Id == e.CommandName );

            task?.Action( this , task.PaneInfo );
        }

        [UsedImplicitly]
        public virtual IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield break;
        }

        [UsedImplicitly]
        public virtual IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            yield return ScriptDescriptor;
        }

        private ExtractableScriptControlDescriptor ScriptDescriptor
        {
            get
            {
                // The client component type is named after this class's full name.
                var descriptor = new ExtractableScriptControlDescriptor( typeof ( SettingsDisplay ).FullName , ClientID );
                descriptor.AddProperty( "NavigationPaneConfig" , NavigationPaneConfig.Default );
                descriptor.AddProperty( "ClientEventMappings" , ClientEventMappings );
                descriptor.AddProperty( "ApplicationLogUrl" , GetRouteUrl( "Admin" , new { nameToRouteTo = "Log" } ) );
                return descriptor;
            }
        }

        /// <summary>
        /// Only client-handled tasks are listed; a task with Id "x" maps CssClass "x" to the
        /// function "onSelected_x".
        /// </summary>
        [UsedImplicitly]
        private IEnumerable<SettingsClientEventMapping> ClientEventMappings
            => _settingsGroupsProvider.Groups()
                                      .SelectMany( item => item.Items )
                                      .Where( task => task.HandledByClient )
                                      .Select( item => new SettingsClientEventMapping( item.Id , "onSelected_" + item.Id ) );

        /// <summary>Opens the content onto the same content pane.</summary>
        /// <param name="paneInfo">
        /// The Web Forms control to load into the tab and the title of the tab
        /// to be opened.
        /// </param>
        public void ChangeTabContents( SettingsOpenPaneInfo paneInfo )
        {
            // TemplatePath is handed on as the Web Forms control path. Nothing happens if there
            // are no subscribers.
            SettingSelected?.Invoke( this , new SettingsTabChangeEventArgs( paneInfo.TemplatePath , paneInfo.Title ) );
        }

        /// <summary>Opens the content onto a new portal pane.</summary>
        /// <param name="paneInfo">
        /// The Angular template and the title of the tab/pane being added to the control.
        /// </param>
        public void OpenNewPane( SettingsOpenPaneInfo paneInfo )
        {
            // Always adds a new pane, even if one with the same template is already open.
            var control = new AngularBootstrapPane( paneInfo.TemplatePath
                                                  , paneInfo.Title
                                                  , paneInfo.ImageContentPath
                                                  , paneInfo.IconName );

            MultipaneViewController.CreatePaneAndSwitch( control );
        }

        /// <summary>Opens the background tasks onto a new portal pane.</summary>
        /// <param name="paneInfo">
        /// The settings item being opened.
        /// </param>
        public void OpenNewBackgroundTasksPane( SettingsOpenPaneInfo paneInfo )
        {
            // The pane is built from default parameters, and each call adds another pane.
            var parameters = new BackgroundTaskPaneParameters();
            var control = new BackgroundTasksBootstrapPane( parameters );

            MultipaneViewController.CreatePaneAndSwitch( control );
        }

        /// <summary>Opens the content onto a new portal pane.</summary>
        /// <param name="paneInfo">
        /// The Angular template and the title of the tab/pane being added to the control.
        /// </param>
        public void OpenExistingOrNewPane( SettingsOpenPaneInfo paneInfo )
        {
            // Reuses an open Angular pane with the same TemplatePath, so choosing the same setting
            // again switches to it. Title and parameters play no part in the match.
            AngularBootstrapPane pane = MultipaneViewController.Panes.OfType<AngularBootstrapPane>().FirstOrDefault(p => p.TemplatePath == paneInfo.TemplatePath);

            if ( pane == null )
            {
                var control = new AngularBootstrapPane( paneInfo.TemplatePath
                                                      , paneInfo.Title
                                                      , paneInfo.ImageContentPath
                                                      , paneInfo.IconName
                                                      , null
                                                      , paneInfo.ParametersJson
                                                      , paneInfo.ClientControlType );
                
                MultipaneViewController.CreatePaneAndSwitch( control );
            }
            else
            {
                MultipaneViewController.SwitchPane( pane );
            }
        }

        public void OpenExistingOrNewReactPane( SettingsOpenPaneInfo paneInfo )
        {
            // For React panes, TemplatePath is compared against NamespacedComponent and passed in
            // as the component argument.
            var pane = MultipaneViewController.Panes.OfType<ReactBootstrapPane>().FirstOrDefault( p => p.NamespacedComponent == paneInfo.TemplatePath );

            if ( pane == null )
            {
                var control = new ReactBootstrapPane( paneInfo.Title
                                                      ,paneInfo.ImageContentPath
                                                      , paneInfo.IconName
                                                      , paneInfo.TemplatePath );

                MultipaneViewController.CreatePaneAndSwitch( control );
            }
            else
            {
                MultipaneViewController.SwitchPane( pane );
            }
        }

        /// <summary>
        /// Resolved on every access for PageKey.Current, so calls act on the controller of the page
        /// being processed.
        /// </summary>
        private static MultipaneViewController MultipaneViewController => MultipaneViewController.ForPageKey( PageKey.Current );
    }

    /// <summary>
    /// Carries the control path and the title from SettingsDisplay to the explorer's
    /// SettingSelected handler.
    /// </summary>
    internal class SettingsTabChangeEventArgs
    {
        public SettingsTabChangeEventArgs( string webFormsControl, string tabTitle )
        {
            WebFormsControl = webFormsControl;
            TabTitle = tabTitle;
        }

        public string WebFormsControl { get; }
        public string TabTitle { get; }
    }

    [UsedImplicitly]
    public class SettingsClientEventMapping
    {
        [UsedImplicitly]
        public SettingsClientEventMapping( string cssClass , string function )
        {
            CssClass = cssClass;
            Function = function;
        }

        [UsedImplicitly]
        public string CssClass;

        [UsedImplicitly]
        public string Function;
    }
}
