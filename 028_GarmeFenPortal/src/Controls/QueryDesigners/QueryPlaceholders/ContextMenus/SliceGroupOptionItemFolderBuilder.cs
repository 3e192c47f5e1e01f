/*
 * Builds the slicer type submenu for the placeholder context menu, a server-handled folder item
 * that holds one client-handled option per slice group type. Build fills the folder from the
 * available-types flags, and each type that is available appears enabled. When unavailable, check
 * box, drop down and check box drop down tree still appear, disabled and with a not-supported
 * tooltip, while date range and time context are left out. Each option is ticked when its flag is
 * set in the selected type.
 */
using System.Collections.Generic;
using Pelvazo.UI.OptionItems;
using GarmeFen.Core.Localization;
using GarmeFen.Resources.Slicers;
using GarmeFen.Portal.ClientControls.Menus;
using GarmeFen.Portal.Controls.SimpleSlicers;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus
{
    internal class SliceGroupOptionItemFolderBuilder
    {       
        private readonly PelvazoOptionItemBase _folderItem;
        private readonly SliceGroupTypes _availableTypes;
        private readonly SliceGroupTypes _selectedType;

        public SliceGroupOptionItemFolderBuilder(SliceGroupTypes availableTypes, SliceGroupTypes selectedType)
        {
            _folderItem = SlicerTypeFolder();
            _availableTypes = availableTypes;
            _selectedType = selectedType;
        }       

        /// <summary>
        /// Build is an iterator, so the folder is filled only when the result is enumerated, and
        /// each enumeration adds to the same folder item. With no available types nothing is
        /// yielded, not even the empty folder. Example: with CheckBox|DateRange available, CheckBox
        /// and DateRange are enabled, DropDown and CheckBoxDropDownTree are disabled, and there is
        /// no TimeContext entry.
        /// </summary>
        public IEnumerable<PelvazoOptionItemBase> Build()
        {            
            if(_availableTypes == SliceGroupTypes.None)
            {
                yield break;
            }

            AddType(SliceGroupTypes.CheckBox, CheckBoxOption, true);
            AddType(SliceGroupTypes.DropDown, DropDownOption, true);
            AddType(SliceGroupTypes.CheckBoxDropDownTree, CheckBoxDropDownOption, true);
            AddType(SliceGroupTypes.DateRange, DateRangeOption);
            AddType(SliceGroupTypes.TimeContext, TimeContextOption);
            yield return _folderItem;
        }

        private void AddType(SliceGroupTypes type, PelvazoOptionItemBase optionItem, bool showDisabledIfNotAvailable = false)
        {
            if(_availableTypes.HasFlag(type))
            {
                _folderItem.Items.Add(optionItem);
            }
            else if(showDisabledIfNotAvailable)
            {
                _folderItem.Items.Add(DisableOptionItem(optionItem));
            }
        }

        /// <summary>
        /// Each of these properties builds a new option item on every read. The number passed is
        /// its sort order inside the folder, which keeps the five types in this order.
        /// </summary>
        private PelvazoOptionItemBase CheckBoxOption => GetOptionItem(SliceGroupTypes.CheckBox, 1);

        private PelvazoOptionItemBase DropDownOption => GetOptionItem(SliceGroupTypes.DropDown, 2);

        private PelvazoOptionItemBase CheckBoxDropDownOption => GetOptionItem(SliceGroupTypes.CheckBoxDropDownTree, 3);

        private PelvazoOptionItemBase DateRangeOption => GetOptionItem(SliceGroupTypes.DateRange, 4);

        private PelvazoOptionItemBase TimeContextOption => GetOptionItem(SliceGroupTypes.TimeContext, 5);

        private PelvazoOptionItemBase SlicerTypeFolder() => ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Server, typeof(OptionItemTypes.DesignPlaceholderContextMenu.SlicerType), SimpleSlicerText.Label_SliceType, 110, SimpleSlicerText.Label_SliceType, null, null, PortalContent.Controls_UserControls_ResourceControls_Slicers_IconSlicer_svg, true);

        /// <summary>
        /// Label and tooltip both use the type's localized text, and the two string arguments after
        /// the sort order both use its enum name.
        /// </summary>
        private PelvazoOptionItemBase GetOptionItem(SliceGroupTypes type, int sortOrder)
        {
            var optionItem = ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client, typeof(OptionItemTypes.DesignPlaceholderContextMenu.SlicerType), type.GetLocalized(), sortOrder, type.GetLocalized(), type.ToString(), type.ToString(), null, true);
            optionItem.Checked = _selectedType.HasFlag(type);
            return optionItem;
        }

        private PelvazoOptionItemBase DisableOptionItem(PelvazoOptionItemBase optionItem)
        {
            optionItem.Enabled = false;
            optionItem.ToolTip = SimpleSlicerText.Tooltip_NotSupported;

            return optionItem;
        }
    }
}
