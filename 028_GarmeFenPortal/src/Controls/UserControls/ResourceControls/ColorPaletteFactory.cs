/*
 * Builds the ribbon drop-down that applies a colour palette to a resource, with one entry per
 * theme whose applicable resource types include "Color". The public Create and CreateWithDefault
 * both call the private Create. They differ in where item events are handled, whether a command
 * type name and owner id are carried, and whether a "Default" entry may be added. The private
 * Create fetches the themes once, builds the container and fills it with theme items. Only after
 * that may it insert the default entry, because the default's checked state depends on the theme
 * items already present. When no theme qualifies, no button is built and callers receive null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;

using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public class ColorPaletteFactory : IColorPaletteFactory
    {
        /// <summary>
        /// Read only by the new-UI check that decides whether the default entry appears.
        /// </summary>
        private readonly IOrganizationScopedProfile _profile;

        public ColorPaletteFactory( IOrganizationScopedProfile profile )
        {
            _profile = profile;
        }

        public RibbonItem Create(
                Type name, string groupName, Type commandType, Resource resource, string ownerId )
        {
            // Command-handled items carry the command type's simple name and the owner id, and
            // never get a default entry.
            return Create( EventHandlerLocation.Command, name, groupName, commandType.Name, resource, ownerId, false );
        }

        public RibbonItem CreateWithDefault( Type name, string groupName, Resource resource )
        {
            // Server-handled items carry neither a command type name nor an owner id. The default
            // entry is requested here, but it still appears only when the profile reports the new
            // UI.
            return Create( EventHandlerLocation.Server, name, groupName, null, resource, null, true );
        }

        private RibbonItem Create(
                EventHandlerLocation eventHandlerLocation,
                Type name, string groupName, string commandTypeName, Resource resource, string ownerId,
                bool includeDefault )
        {
            var themes = GetAllColorPaletteThemes();

            // An empty theme list returns null rather than an empty drop-down, so every caller
            // must allow for a missing ribbon item.
            if( themes.None() )
            {
                return null;
            }
            else
            {
                var ribbonItem = ColorPaletteDropDownButton( name, groupName );

                ribbonItem.Items.AddRange( themes.Select( t =>
                ColorPaletteItem( eventHandlerLocation, name, groupName, commandTypeName, t, ownerId, resource ) ) );

                if( includeDefault && _profile.IsUsingNewUI() )
                {
                    // Index 0 puts the default at the head of the list. The Items argument is read
                    // when the default is built, so it sees only the theme items added above. If
                    // one of three theme items is checked, the default is unchecked; if none is,
                    // the default is checked.
                    ribbonItem.Items.Insert(0, CreateDefaultPaletteItem( eventHandlerLocation, name, groupName, commandTypeName, ownerId, ribbonItem.Items ) );
                }

                return ribbonItem;
            }
        }

        private static IReadOnlyList<Theme> GetAllColorPaletteThemes()
        {
            // Searches resources of type "Theme" for the current organization, which may be null.
            // It keeps Theme instances that pass NotInOtherPersonalFolders for the current user
            // and list "Color" as an applicable type, then sorts them by name. ToArray
            // materializes the result, so the None check and the projection in Create do not
            // repeat the search.
            return CurrentUserResourceService.Static.SearchAllResources(
                    Organization.Current?.TypedId, new CachedResourceTypeFilter( "Theme" ) )
                    .OfType<Theme>()
                    .Where( r => r.Properties.NotInOtherPersonalFolders( User.CurrentUser ) )
                    .Where( t => t.ApplicableResourceTypes.Contains( "Color" ) )
                    .OrderBy( o => o.Name.Value ).ToArray();
        }

        private static RibbonItem ColorPaletteDropDownButton( Type name, string groupName )
        {
            // The container handles no events itself, and SingleSelect allows only one of its
            // entries to be chosen at a time.
            return new DropDown( EventHandlerLocation.None )
            {
                Name = name,
                Group = groupName,
                Text = UserControlText.Label_ApplyColor,
                ToolTip = UserControlText.ToolTip_ApplyColor,
                RichTooltip = new RichTooltip( UserControlText.Label_ApplyColor, UserControlText.ToolTip_ApplyColor,
                        "T_Resource_Palette" ),
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_IconTheme_svg,
                Size = OptionItemSize.Big,
                Enabled = true,
                SingleSelect = true
            };
        }

        private static PelvazoOptionItemBase CreateDefaultPaletteItem( EventHandlerLocation eventHandlerLocation,
                Type name,
                string groupName, string commandTypeName, string ownerId, IEnumerable<PelvazoOptionItemBase> otherItems )
        {
            return new RibbonItem( eventHandlerLocation )
            {
                Name = name,
                OwnerId = ownerId,
                IdSuffix = Guid.Empty.ToString("N"),
                Value = Guid.Empty.ToString(),
                CommandTypeName = commandTypeName,
                Text = ControlText.Label_Default,
                ToolTip = ControlText.Label_Default,
                Group = groupName,
                Enabled = true,
                Size = OptionItemSize.VerySmall,
                SortOrder = 10,
                Checked = otherItems.None( i => i.Checked )

            };
        }

        private static RibbonItem ColorPaletteItem(
                EventHandlerLocation eventHandlerLocation,
                Type name, string groupName, string commandTypeName, Theme theme, string ownerId, Resource resource )
        {
            return new ColorThemeMenuItem( eventHandlerLocation, theme, resource )
            {
                Name = name,
                OwnerId = ownerId,
                CommandTypeName = commandTypeName,
                IdSuffix = theme.Id.ToString("N"),
                Value = theme.Id.ToString(),
                Text = theme.Name.Value,
                ToolTip = theme.Name.Value,
                Group = groupName,
                Enabled = true,
                Size = OptionItemSize.VerySmall,
                SortOrder = 10
            };
        }
    }
}
