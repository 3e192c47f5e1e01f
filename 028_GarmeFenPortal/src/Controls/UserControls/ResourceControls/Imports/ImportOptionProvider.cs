/*
 * Supplies the ribbon items and client event bindings for the import view. Init reads the user's
 * profile from the state pocket. RibbonOptions then uses it to place the Refresh button on a
 * toolbar tab (new UI) or on the Home tab. The two formatted-member buttons always go on Home. All
 * three buttons start disabled. The client events bind the view's click callbacks to the same
 * option types that name the buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.UI;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.Home.Options;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using Pelvazo.Collections;
using Pelvazo.Serialization;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Localization;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    [Serializable]
    class ImportOptionProvider : ControlOptionProvider<ImportView>
    {
        private IOrganizationScopedProfile _profile;

        public ImportOptionProvider() { }

        protected ImportOptionProvider(SerializationInfo info, StreamingContext context) : base(info, context)
        {}

        protected override void Init()
        {
            base.Init();
            // This stores the profile that RibbonOptions reads, so GetItems must not be enumerated
            // before Init has run.
            FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey)
                .With<IOrganizationScopedProfile>(profile => _profile = profile);
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(ImportView control)
        {
            yield break;
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            yield break;
        }

        public override IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
        {
            // Each mapping ties a client-side callback name to the option type used as a ribbon
            // button's Name, so the names must stay in step.
            yield return new ClientEventMapping(control, "onRefreshClick", typeof(Refresh));
            yield return new ClientEventMapping(control, "onShowFormattedMembersClick", typeof(ShowFormattedMembers));
            yield return new ClientEventMapping(control, "onRemoveMissingFormattedMembersClick", typeof(RemoveMissingFormattedMembers));
        }

        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            return Enumerable.Empty<PelvazoOptionItemBase>().Union(RibbonOptions());
        }

        private IEnumerable<PelvazoOptionItemBase> RibbonOptions()
        {
            var tabHome = OptionItemTypes.Tabs.Home.CreateOptionItem();

            // Refresh takes 2 and leaves sortOrder at 3. The int is passed by value, so the
            // missing-member buttons get 3 and 4, and nothing is incremented back here.
            var sortOrder = 2;

            var btnRefresh = new UserControls.RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(Refresh),
                Text = UserControlText.Label_RefreshData,
                ImageContentPath = PortalContent.Pages_Images_Refresh_svg,
                SortOrder = sortOrder++,
                Group = UserControlText.Group_Options,
                Enabled = false
            };
            btnRefresh.Shortcuts.Add(@"ctrl+r");
            btnRefresh.IconName = IconNames.Refresh;

            // This is an iterator, so on the new UI the toolbar tab is yielded before the Home tab
            // is filled. The Home tab is yielded in both cases.
            if (_profile.IsUsingNewUI())
            {
                var tabToolbar = Toolbar.CreateTab();
                tabToolbar.Items.Add(btnRefresh);
                yield return tabToolbar;
            }
            else
            {
                tabHome.Items.Add(btnRefresh);
            }

            AddMissingMembersItems(tabHome, sortOrder);

            yield return tabHome;
        }

        /// <summary>
        /// Both buttons are added to the given tab with sort orders counting up from the given
        /// value. They use the options group, as Refresh does.
        /// </summary>
        private static void AddMissingMembersItems(GarmeFen.Portal.Controls.UserControls.RibbonItem tab, int sortOrder)
        {
            var showFormattedMembers = new ToggleRibbonButton(EventHandlerLocation.Client)
            {
                Name = typeof(ShowFormattedMembers),
                Text = ImportText.Label_ShowFormattedMembers,
                ToolTip = ImportText.ToolTip_ShowFormattedMissingMembers,
                Group = UserControlText.Group_Options,
                SortOrder = sortOrder++,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Charts_Images_UsePivotTableFormatting_svg,
                Enabled = false
            };
            tab.Items.Add(showFormattedMembers);

            var removeMissingFormattedMembers = new UserControls.RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(RemoveMissingFormattedMembers),
                Text = ImportText.Label_RemoveBrokenFormatting,
                ToolTip = ImportText.ToolTip_RemoveMissingFormattedMembers,
                Group = UserControlText.Group_Options,
                SortOrder = sortOrder++,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Folders_Images_Delete_svg,
                Enabled = false
            };
            tab.Items.Add(removeMissingFormattedMembers);
        }
    }
}
