/*
 * Supplies the Home ribbon tab and its postback handlers for the named set view. Init first picks
 * up the LegacyDeployToCube setting from the control state pocket. RibbonTabHome then reads the
 * named set held in the session to choose which items to show. The two postback mappings send the
 * PromptOnImport and DeployByDefault items to handlers on the view.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using GarmeFen.Core.Resources;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.UserControls.RibbonHelpers;
using GarmeFen.Portal.OptionItemTypes.Home;
using Pelvazo.Query.QueryParts;
using Pelvazo.UI.OptionItems;
using GarmeFen.Portal.Modules;
using System;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.NamedSets
{
    [Serializable]
    public class NamedSetOptionProvider : ControlOptionProvider<NamedSetView>
    {
        /// <summary>
        /// This field is assigned in Init and read in RibbonTabHome, so Init has to run before the
        /// ribbon items are built.
        /// </summary>
        private LegacyDeployToCube _legacyDeployToCube;

        public NamedSetOptionProvider() : base()
        {
        }

        /// <summary>
        /// This is the deserialization constructor, and the base restores the state.
        /// </summary>
        protected NamedSetOptionProvider(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
        }

        protected override void Init()
        {
            base.Init();

            FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey)
                .With<LegacyDeployToCube>(legacyDeployToCube => _legacyDeployToCube = legacyDeployToCube);
        }

        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            yield return RibbonTabHome();
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            // The control registers no controller actions.
            yield break;
        }

        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(NamedSetView control)
        {
            // Each option item type is paired with the view method that handles its postback.
            yield return new PelvazoOptionItemMapping(typeof(PromptOnImport), control.PromptOnImport_Action);
            yield return new PelvazoOptionItemMapping(typeof(DeployByDefault), control.DefaultDeployAction_Action);
        }

        /// <summary>
        /// Fetched for write on every access, and the cast assumes the session resource is a
        /// PelvazoNamedSet.
        /// </summary>
        private PelvazoNamedSet ResourceInstance => (PelvazoNamedSet)((IResourceReference)ControlStatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey]).ResourceForWrite;

        private RibbonItem RibbonTabHome()
        {
            var item = OptionItemTypes.Tabs.Home.CreateOptionItem();
            // Each added item takes the next order value. With both items present, the prompt item
            // gets 10 and the deploy item gets 11.
            int order = 10;

            // Without design rights on the resource, neither item is added to the tab.
            if (SecurityService.CanDesignType(ResourceInstance, User.CurrentUser))
            {
                var promptOnImportItem = RibbonPelvazoCalculationHelper.BuildPromptOnImportItem();
                promptOnImportItem.SortOrder = order++;
                // The checkbox shows the resource's current PromptOnImport value.
                promptOnImportItem.Checked = ResourceInstance.PromptOnImport;
                item.Items.Add(promptOnImportItem);

                // The deploy item appears only when the legacy deploy-to-cube setting is on.
                if (_legacyDeployToCube.Value)
                {
                    var deployableItem = RibbonPelvazoCalculationHelper.BuildDeployableItem(ResourceInstance);
                    deployableItem.SortOrder = order++;
                    item.Items.Add(deployableItem);
                }
            }

            return item;
        }
    }
}
