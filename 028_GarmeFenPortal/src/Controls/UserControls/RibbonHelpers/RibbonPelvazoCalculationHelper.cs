/*
 * Builds two ribbon items in the options group for calculation resources. The first is a
 * server-handled toggle for prompting on import. The second is a single-select, server-handled
 * dropdown that lists every deploy action and checks the one matching the given object's
 * DefaultDeployAction.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Portal.OptionItemTypes.Home;
using GarmeFen.Portal.Pages;
using Pelvazo.Collections;
using Pelvazo.Query.Connections;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.UserControls.RibbonHelpers
{
    public static class RibbonPelvazoCalculationHelper
    {
        public static RibbonItem BuildPromptOnImportItem()
        {
            // Only name, text, group, tooltip and image are set; the toggle's checked state is not
            // set here.
            var toggle = new ToggleRibbonButton(EventHandlerLocation.Server)
            {
                Name = typeof(PromptOnImport),
                Text = ImportText.Label_PromptOnImport,
                Group = UserControlText.Group_Options,
                ToolTip = ImportText.ToolTip_PromptOnImport,
                ImageContentPath = PortalContent.Images_ReviewCalculations_svg
            };

            return toggle;
        }

        public static RibbonItem BuildDeployableItem(IDeployableToCube deployable)
        {
            var dropDown = new ClientControls.Ribbon.DropDown(EventHandlerLocation.Server)
            {
                Name = typeof(DeployByDefault),
                Text = DeployToCubeText.Label_DefaultDeployAction,
                ToolTip = ResourceControlText.Tooltip_DefaultDeployAction,
                Group = UserControlText.Group_Options,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_DataSource_Images_DeployToCube_svg,
                SingleSelect = true
            };

            // One child per DeployAction value, in enum order with sort orders from 0. Each
            // child's value comes from ToValueString and its tooltip is the localized description.
            // deployable is read once per child to decide the checked entry.
            int sortOrder = 0;
            foreach (var deployAction in EnumExtensions.AllEnumValuesAsT<DeployAction>())
            {
                var item = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(DeployByDefault),
                    IdSuffix = deployAction.ToString(),
                    Value = deployAction.ToValueString(),
                    Text = deployAction.GetLocalized(),
                    ToolTip = deployAction.GetLocalizedDescription(),
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    Group = UserControlText.Group_Options,
                    Size = OptionItemSize.VerySmall,
                    Checked = deployable.DefaultDeployAction == deployAction,
                    SortOrder = sortOrder++
                };
                dropDown.Items.Add(item);
            }
            
            return dropDown;
        }
    }
}
