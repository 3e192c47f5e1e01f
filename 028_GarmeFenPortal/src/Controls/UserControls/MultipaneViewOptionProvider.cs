/*
 * Option provider for the multipane view. In Init it resolves the organization profile through the
 * view's state pocket. Item building is delegated to MultipaneOptionProvider, using the current
 * pane count for the page. It offers no postback or controller actions. Instead, three client
 * method names on the view are mapped to the close item types. MultipaneView serializes these
 * mappings into its script descriptor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.Home;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using Pelvazo.UI.OptionItems;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Serialization;

namespace GarmeFen.Portal.Controls.UserControls
{
    /// <summary>
    /// This option provider handles the UI elements of the pane handling control itself.
    /// </summary>
    [Serializable()]
    public class MultipaneViewOptionProvider : ControlOptionProvider<MultipaneView>
    {
        public MultipaneViewOptionProvider()
        { }

        protected MultipaneViewOptionProvider(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        protected override bool DisplayedInPane
        {
            get
            {
                return false;
            }
        }

        IOrganizationScopedProfile _profile;

        protected override void Init()
        {
            base.Init();

            // The profile stays null if nothing is resolved. MultipaneOptionProvider reads it only
            // when there is at least one pane.
            FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey).With<IOrganizationScopedProfile>(profile => _profile = profile);

        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(MultipaneView control)
        {
            yield break;
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            yield break;
        }

        /// <summary>
        /// Each mapping binds a client method name on the view to the option item type whose click
        /// calls it.
        /// </summary>
        public override IEnumerable<ClientEventMapping> GetClientEventMappings(System.Web.UI.Control control)
        {
            yield return new ClientEventMapping(control, @"_onCloseActivePane", typeof(Close));
            yield return new ClientEventMapping(control, @"_onCloseAllPanes", typeof(CloseAll));
            yield return new ClientEventMapping(control, @"_onCloseOtherPanes", typeof(CloseOtherPanes));
        }

        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            // The pane count is read fresh on each call. MultipaneView marks this provider dirty
            // after pane changes so the items get rebuilt.
            return new MultipaneOptionProvider(MultipaneViewController.ForPageKey(PageKey.Current).Panes.Count(), _profile).Items;
        }
    }
}
