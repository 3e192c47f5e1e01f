/*
 * Builds the ribbon and menu option items shown for one resource. Each item's presence and enabled
 * state depend on the view mode, the option state, whether the profile uses the new UI, licensing,
 * feature switches and security checks. Items lazily yields whole tabs: a toolbar tab in the new
 * UI only, the Home tab, the Data tab and, when licensed, a link to the consumer view. Each tab
 * builder creates an empty tab and fills it from small helper iterators that each yield zero or
 * more items. All inputs come through the constructor, so every check runs when a caller
 * enumerates Items, and runs again on each new enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Licensing;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Compatibility;
using GarmeFen.Portal.OptionItemTypes.Data;
using GarmeFen.Portal.Pages;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Themes;
using Pelvazo.Cryptography.Bouncy;
using GarmeFen.Core;
using Pelvazo.Exceptions;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ClientControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Controls.UserControls.RibbonHelpers;
using GarmeFen.Portal.OptionItemTypes.Home;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using GarmeFen.Portal.OptionItemTypes.View;
using Pelvazo.Collections;
using Pelvazo.Query.Connections;
using Pelvazo.UI.OptionItems;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal.OptionItemTypes.Data.Attachments;

namespace GarmeFen.Portal.Controls.UserControls
{
    /// <summary>
    /// Holds no mutable state of its own after construction; the option state, profile and services
    /// passed in decide every branch, so two enumerations can differ only if those objects or the
    /// current user change between them.
    /// </summary>
    public class ResourceOptionProvider
    {
        /// <summary>
        /// Menu group tag shared by the Email, SetAsHomePage and SetAsFavorite items so that they
        /// are grouped together where MenuGroup is used.
        /// </summary>
        private static readonly string ResourceOptionsMenuGroup = "resource options";
        /// <summary>
        /// Menu group tag shared by the ViewResource, Summary, ViewSecurity and ViewProperties
        /// items built in ViewModes.
        /// </summary>
        private static readonly string ViewModesMenuGroup = "view modes";

        /// <summary>
        /// Only stores its arguments and checks none of them. A null dependency does not fail here;
        /// it fails later, during enumeration of Items, and only if a branch that uses it is
        /// reached.
        /// </summary>
        public ResourceOptionProvider(IResourceReference resource, ResourceControlType viewMode, ResourceOptionState optionState, IResourceUrlResolver resourceUrlResolver, IFavoritesRepository favoritesRepository, IColorPaletteFactory colorPaletteFactory,
            IConsumerViewCompatibility consumerViewCompatibility, IPersistenceManager persistenceManager, ILicensedFeaturesProvider licensedFeaturesProvider, IAbsoluteUrlResolver absoluteUrlResolver, IUserResourceService resourceService, IOrganizationScopedProfile profile)
        {
            _resource = resource;
            _viewMode = viewMode;
            _optionState = optionState;
            _resourceUrlResolver = resourceUrlResolver;
            _favoritesRepository = favoritesRepository;
            _colorPaletteFactory = colorPaletteFactory;
            _consumerViewCompatibility = consumerViewCompatibility;
            _persistenceManager = persistenceManager;
            _licensedFeaturesProvider = licensedFeaturesProvider;
            _absoluteUrlResolver = absoluteUrlResolver;
            _resourceService = resourceService;
            _profile = profile;
        }

        /// <summary>
        /// Order of tabs is fixed: toolbar (new UI only), Home, Data, then the consumer link.
        /// Because this is an iterator, nothing is built until the caller enumerates, and each
        /// enumeration builds fresh item objects.
        /// </summary>
        public IEnumerable<PelvazoOptionItemBase> Items
        {
            get
            {
                // In the new UI the refresh button lives on this toolbar tab; in the old UI
                // DataTab adds it instead, so a resource never gets it from both tabs.
                if (_profile.IsUsingNewUI())
                {
                    yield return ToolbarTab();
                }
                yield return HomeTab();
                yield return DataTab();

                // The consumer view link depends only on this license check, not on the view mode
                // or the user's permissions.
                if (_licensedFeaturesProvider.IsLicensed("Feature.Reporting"))
                {
                    yield return GoToConsumerView();
                }
            }
        }

        /// <summary>
        /// Reads _resource.ResourceForRead on every access, and the checks below use it many times
        /// per build, so every item reflects whatever that reference returns at that moment.
        /// </summary>
        private Resource Resource
        {
            get
            {
                return _resource.ResourceForRead;
            }
        }

        /// <summary>
        /// Every field is assigned once in the constructor and never reassigned.
        /// </summary>
        private IResourceReference _resource;
        private ResourceControlType _viewMode;
        private ResourceOptionState _optionState;
        private IResourceUrlResolver _resourceUrlResolver;
        private IFavoritesRepository _favoritesRepository;
        private IColorPaletteFactory _colorPaletteFactory;
        private IConsumerViewCompatibility _consumerViewCompatibility;
        private IPersistenceManager _persistenceManager;
        private ILicensedFeaturesProvider _licensedFeaturesProvider;
        private IAbsoluteUrlResolver _absoluteUrlResolver;
        private IUserResourceService _resourceService;
        private IOrganizationScopedProfile _profile;

        /// <summary>
        /// Adds an item that will redirect the browser to the Consumer View
        /// </summary>
        private RibbonItem GoToConsumerView()
        {
            // URL chosen up front so that the link item is always built with a value, whichever
            // branch runs.
            string consumerLinkUrl;
            // The consumer page is linked only when the consumer view supports this resource and
            // the resource service reports that a resource with this Id exists; both must hold.
            if(_consumerViewCompatibility.IsSupported(Resource.Properties) && _resourceService.ResourceExists(Resource.Properties.Id))
            {
                consumerLinkUrl = _resourceUrlResolver.ConsumerPage(Resource.Properties);
            }
            else
            {
                // Fallback when either check fails: the link points to the Home controller's Index
                // action instead of a resource-specific page.
                consumerLinkUrl = _absoluteUrlResolver.Action("Index", "Home");
            }

            // Targets the Help display area and is allowed while unlicensed; the link opens in a
            // new browser tab rather than replacing the current page.
            return new LinkItem()
            {
                Name = typeof(ConsumerViewLink),
                AllowUnlicensed = true,
                DisplayTargets = OptionDisplayTargets.Help,
                SortOrder = 4,
                IconClass = PortalContent.Pages_Images_monitor_svg.CssClass(),
                ToolTip = PageText.Tooltip_ConsumerView,
                Value = consumerLinkUrl,
                OpenInNewTab = true
            };
        }

        /// <summary>
        /// Builds the Toolbar tab.
        /// </summary>
        private RibbonItem ToolbarTab()
        {
            // Starts from the shared toolbar tab template and appends only the refresh button, if
            // anything.
            RibbonItem toolbarTab = GarmeFen.Portal.OptionItemTypes.Tabs.Toolbar.CreateTab();

            // Refresh is left out only when both the on-demand refresh switch is on and the
            // resource is an Analysis; if either condition fails it is added. RefreshButton may
            // still yield nothing if the current resource isn't refreshable.
            if (!CoreSwitch.OnDemandRefreshAnalyticsUI.Enabled || !(_resource.ResourceForRead is GarmeFen.Resources.CellSets.Analysis))
            {
                toolbarTab.Items.AddRange(RefreshButton());
            }

            return toolbarTab;
        }


        /// <summary>
        /// Adds options to the Home tab.
        /// </summary>
        private RibbonItem HomeTab()
        {
            // Items are appended in a fixed sequence: save items, undo/redo, distribute, view
            // modes, theme, then options. Each helper below decides on its own whether it
            // contributes anything.
            RibbonItem tabHome = GarmeFen.Portal.OptionItemTypes.Tabs.Home.CreateOptionItem();

            // Save buttons are built only for the old UI; with the new UI this tab has none.
            if (!_profile.IsUsingNewUI())
            {
                tabHome.Items.AddRange(SaveItems());
            }
            tabHome.Items.AddRange(UndoRedo());
            tabHome.Items.AddRange(DistributeItems());

            if (!_profile.IsUsingNewUI())
            {
                // View-mode switching items are likewise old-UI only.
                tabHome.Items.AddRange(ViewModes());
            }
            PopulateRibbonHomeTheme(tabHome);
            PopulateRibbonHomeOptions(tabHome);

            return tabHome;
        }

        private IEnumerable<PelvazoOptionItemBase> UndoRedo()
        {
            // Both items need the undo/redo switch and the old UI. Undo and Redo are both created
            // disabled, and Redo is shown only in the ribbon while Undo is also shown in quick
            // access.
            if ((PortalSwitch.UndoRedo.Enabled) && !_profile.IsUsingNewUI())
            {
                yield return Undo();
                yield return Redo();
            }
        }

        private bool ResourceIsFromCurrentOrganization
        {
            // Compares the resource's organization Id with the current organization's Id, cast to
            // Guid; SaveItems uses it to decide which save options apply.
            get { return (Resource.Organization.Id == (Guid)GarmeFen.Core.Security.Organization.CurrentSafe.Id); }
        }

        /// <summary>
        /// Two independent blocks: printing (plus email in the old UI) for printable resources,
        /// then the share dropdown. Both need ShowDistributeItems, so failing it yields no items at
        /// all.
        /// </summary>
        private IEnumerable<RibbonItem> DistributeItems()
        {
            if (ShowDistributeItems)
            {
                // Print and email items appear only when the resource is IPrintable.
                if (Resource is IPrintable)
                {
                    if (!_profile.IsUsingNewUI())
                    {
                        yield return EmailItem();
                    }

                    foreach (RibbonItem item in PrintItems())
                    {
                        yield return item;
                    }
                }
            }

            // Share dropdown additionally needs consumer view support for this resource and the
            // old UI.
            if (ShowDistributeItems && _consumerViewCompatibility.IsSupported(Resource.Properties) && !_profile.IsUsingNewUI())
            {
                // The dropdown is disabled, but still shown, when the persistence manager reports
                // no stored resource with this Id.
                var optionSharedropdown = new DropDown(EventHandlerLocation.None)
                {
                    Name = typeof(ShareDropDown),
                    Text = UserControlText.Label_Share,
                    ToolTip = UserControlText.ToolTip_Share,
                    SortOrder = 20,
                    Group = UserControlText.Group_Distribute,
                    ImageContentPath = PortalContent.Images_Share_svg,
                    Size = OptionItemSize.Big,
                    Accelerator = "s h",
                    Enabled = _persistenceManager.ResourceExists(Resource.Id),
                    DisplayTargets = OptionDisplayTargets.Ribbon
                };
                yield return optionSharedropdown;

                // Embed item whose viewer URL is the resource's consumer page, resolved even
                // though the dropdown itself may be disabled.
                var embedConsumerViewWindowLink = new ShareConsumerView(EventHandlerLocation.Client)
                {
                    Name = typeof(Share),
                    Group = UserControlText.Group_Distribute,
                    ViewerUrl = _resourceUrlResolver.ConsumerPage(Resource.Properties),
                    Size = OptionItemSize.Big
                };
                // The child is added after the dropdown has been yielded, so it is attached only
                // when enumeration continues past the dropdown; AddRange drains the whole
                // sequence, so the child is in place once HomeTab's AddRange returns.
                optionSharedropdown.Items.Add(embedConsumerViewWindowLink);
            }
        }

        /// <summary>
        /// True only when all of these hold: the user may distribute the resource, the mode is
        /// neither Interact nor Security, reporting options are viewable, and the simple pivot view
        /// switch is off.
        /// </summary>
        private bool ShowDistributeItems
        {
            get
            {
                return SecurityService.CanDistribute(Resource, User.CurrentUser) && _viewMode != ResourceControlType.Interact && _viewMode != ResourceControlType.Security && _optionState.CanViewReportingOptions &&
                    !PortalSwitch.SimplePivotView.Enabled;
            }
        }

        /// <summary>
        /// Server-handled email item, enabled only when the persistence manager reports that the
        /// resource is stored.
        /// </summary>
        private RibbonItem EmailItem()
        {
            var item = new RibbonItem(EventHandlerLocation.Server)
            {
                Name = typeof(Email),
                Text = UserControlText.Menu_Email,
                ToolTip = UserControlText.Menu_Email,
                SortOrder = 18,
                Group = _profile.IsUsingNewUI() ? null : UserControlText.Group_Distribute,
                ImageContentPath = PortalContent.Pages_Images_Email_svg,
                Accelerator = "e",
                Enabled = _persistenceManager.ResourceExists(Resource.Id),
                IconName = IconNames.Email,
                MenuGroup = ResourceOptionsMenuGroup
            };

            return item;
        }


        private IEnumerable<RibbonItem> PrintItems()
        {
            // The Resource as IHasPrintSettings cast passes null when the resource lacks print
            // settings. The group or label text depends on the UI style, and 14 is the sort order
            // the provider starts from.
            var printOptionItemProvider = new PrintOptionItemProvider(Resource as IHasPrintSettings, _profile.IsUsingNewUI() ? UserControlText.Label_Print : UserControlText.Group_Distribute, initialSortOrder: 14, _profile);

            // New-UI resources with print settings get the provider's standalone print buttons;
            // every other case gets a single print preview button.
            if (_profile.IsUsingNewUI() && Resource is IHasPrintSettings)
            {
                foreach (var standaloneButton in printOptionItemProvider.BuildStandalonePrintItems())
                {
                    yield return standaloneButton;
                }
            }
            else
            {
                // Quick access is dropped in Security mode. For example, in Security mode the
                // targets become Ribbon | None, which is Ribbon only; in any other mode they are
                // Ribbon | QuickAccess.
                OptionDisplayTargets quickAccess = _viewMode != ResourceControlType.Security
                    ? OptionDisplayTargets.QuickAccess
                    : OptionDisplayTargets.None;

                RibbonItem printPreview = printOptionItemProvider.BuildPrintPreviewButton(OptionDisplayTargets.Ribbon | quickAccess);
                yield return printPreview;
            }

            // Yielded on both branches: a print preview aimed at the Viewer target, with Text
            // cleared after creation so that only its icon shows.
            RibbonItem printPreviewStandalone = printOptionItemProvider.BuildPrintPreviewStandalone(OptionDisplayTargets.Viewer);
            printPreviewStandalone.Text = null;
            yield return printPreviewStandalone;
        }

        private IEnumerable<RibbonItem> SaveItems()
        {
            // Security mode with a resource from the current organization and manage rights yields
            // a lone Save button in the Settings group. The yield break then stops the method, so
            // Save As and Save and Close never appear in Security mode.
            if (_viewMode == ResourceControlType.Security && ResourceIsFromCurrentOrganization && SecurityService.CanManageResources(Resource, User.CurrentUser))
            {
                yield return new RibbonItem(EventHandlerLocation.ClientThenServer)
                {
                    Name = typeof(GarmeFen.Portal.OptionItemTypes.Home.Save),
                    Text = UserControlText.Menu_Save,
                    ToolTip = UserControlText.Menu_Save,
                    SortOrder = 2,
                    Group = UserControlText.Group_Settings,
                    DisplayTargets = OptionDisplayTargets.Ribbon | OptionDisplayTargets.QuickAccess,
                    IconClass = PortalContent.Pages_Images_Save_svg.CssClass(),
                    Accelerator = "s s",
                    Shortcuts = { "ctrl+s" },
                    IconName = IconNames.Save,
                    Value = SaveMode.Save.ToString()
                };

                yield break;
            }

            // Looks up the resource's view description by the runtime type's simple name; CanSave
            // and AllowSaveAs come from that entry.
            IResourceViewIndex resourceIndex = ResourceViewIndex.Static;

            var resourceView = resourceIndex[Resource.GetType().Name];
            bool resourceCanBeSaved = resourceView.CanSave;

            // Save needs manage rights, plus either a saveable view or Interact mode. Save As
            // needs a saveable view that allows it, with no permission check here.
            bool shouldShowSaveButton = SecurityService.CanManageResources(Resource, User.CurrentUser) && (resourceCanBeSaved || _viewMode == ResourceControlType.Interact);
            bool shouldShowSaveAsButton = resourceCanBeSaved && resourceView.AllowSaveAs;

            // No save items at all for a resource that is neither system content nor from the
            // current organization.
            if (Resource.IsSystemContent || ResourceIsFromCurrentOrganization)
            {
                if (shouldShowSaveAsButton)
                {
                    // When Save is also shown, Save As shrinks to a small, textless button in the
                    // top row. Example: a saveable view with AllowSaveAs and manage rights gives a
                    // small Save As, a Save, and a small Save and Close in the bottom row.
                    yield return new RibbonItem(EventHandlerLocation.ClientThenServer)
                    {
                        Name = typeof(GarmeFen.Portal.OptionItemTypes.Home.SaveAs),
                        Text = shouldShowSaveButton ? string.Empty : UserControlText.Menu_SaveAs,
                        SortOrder = 3,
                        Group = UserControlText.Group_File,
                        ToolTip = UserControlText.Menu_SaveAs,
                        ImageContentPath = PortalContent.Pages_Images_SaveAs_svg,
                        Size = shouldShowSaveButton ? OptionItemSize.Small : OptionItemSize.Big,
                        Row = RibbonItemRow.Top,
                        Accelerator = "s a",
                        IconName = IconNames.SaveAs
                    };
                }

                if (shouldShowSaveButton)
                {
                    // Same Save definition as the Security-mode one, except that it is in the File
                    // group instead of Settings.
                    yield return new RibbonItem(EventHandlerLocation.ClientThenServer)
                    {
                        Name = typeof(GarmeFen.Portal.OptionItemTypes.Home.Save),
                        Text = UserControlText.Menu_Save,
                        ToolTip = UserControlText.Menu_Save,
                        SortOrder = 2,
                        Group = UserControlText.Group_File,
                        DisplayTargets = OptionDisplayTargets.Ribbon | OptionDisplayTargets.QuickAccess,
                        IconClass = PortalContent.Pages_Images_Save_svg.CssClass(),
                        Accelerator = "s s",
                        Shortcuts = {"ctrl+s"},
                        IconName = IconNames.Save,
                        Value = SaveMode.Save.ToString()
                    };
                }

                // Save and Close requires Save to be shown and the old UI; it shrinks and loses
                // its text when Save As is present, pairing with Save As in the top and bottom
                // rows.
                if (shouldShowSaveButton && !_profile.IsUsingNewUI())
                {
                    yield return new RibbonItem(EventHandlerLocation.ClientThenServer)
                    {
                        Name = typeof(GarmeFen.Portal.OptionItemTypes.Home.SaveAndClose),
                        Text = shouldShowSaveAsButton ? string.Empty : UserControlText.Menu_SaveAndClose,
                        ToolTip = UserControlText.Menu_SaveAndClose,
                        SortOrder = 4,
                        Group = UserControlText.Group_File,
                        ImageContentPath = PortalContent.Pages_Images_SaveAndClose_svg,
                        Size = shouldShowSaveAsButton ? OptionItemSize.Small : OptionItemSize.Big,
                        Row = RibbonItemRow.Bottom,
                        Accelerator = "s c"
                    };
                }
            }
        }

        /// <summary>
        /// Static because it uses no instance state; the item is created disabled with a
        /// client-side handler and Ctrl+Z as its shortcut.
        /// </summary>
        private static PelvazoOptionItemBase Undo()
        {
            return new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(GarmeFen.Portal.OptionItemTypes.Home.Undo),
                Text = ResourceControlText.Label_Undo,
                ToolTip = ResourceControlText.Tooltip_Undo,
                SortOrder = 5,
                Group = UserControlText.Group_File,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_Undo_svg,
                IconClass = PortalContent.Controls_UserControls_ResourceControls_Images_Undo_svg.CssClass(),
                Size = OptionItemSize.Big,
                DisplayTargets = OptionDisplayTargets.Ribbon | OptionDisplayTargets.QuickAccess,
                Accelerator = "z",
                Shortcuts = { "ctrl+z" },
                Enabled = false
            };
        }

        /// <summary>
        /// Mirrors Undo, with two shortcuts (Ctrl+Shift+Z and Ctrl+Y) and shown in the ribbon only,
        /// not in quick access.
        /// </summary>
        private static PelvazoOptionItemBase Redo()
        {
            return new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(GarmeFen.Portal.OptionItemTypes.Home.Redo),
                Text = ResourceControlText.Label_Redo,
                ToolTip = ResourceControlText.Tooltip_Redo,
                SortOrder = 6,
                Group = UserControlText.Group_File,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_Redo_svg,
                Size = OptionItemSize.Big,
                DisplayTargets = OptionDisplayTargets.Ribbon,
                Accelerator = "y",
                Shortcuts = { "ctrl+shift+z", "ctrl+y" },
                Enabled = false
            };
        }

        private IEnumerable<RibbonItem> ViewModes()
        {
            // The resource-view item is offered only if the view index for this resource type
            // advertises a View or Design mode.
            if (ResourceViewIndex.Static[_resource.ResourceTypeName].AdvertisedViewModes.IntersectsWith(ResourceControlType.View, ResourceControlType.Design))
            {
                if (!_profile.IsUsingNewUI() || !_viewMode.IsResourceViewMode())
                {
                    // Shown but disabled while already in a resource view mode; its text is the
                    // localized name of the resource's type and its icon comes from the view
                    // index.
                    yield return new RibbonItem(EventHandlerLocation.Client)
                    {
                        Name = typeof(ViewResource),
                        Text = ResourceTypeManager.GetLocalizedResourceTypeName(Resource.GetType()),
                        ImageContentPath = ResourceViewIndex.Static[_resource.ResourceTypeName].IconPath(null),
                        SortOrder = 41,
                        Group = _profile.IsUsingNewUI() ? null : UserControlText.Label_View,
                        Enabled = !_viewMode.IsResourceViewMode(),
                        Accelerator = "r",
                        IconName = Pelvazo.Web.Core.IconNames.Visibility,
                        MenuGroup = ViewModesMenuGroup
                    };
                }
            }

            // Summary is yielded unconditionally but enabled only for a persisted resource that
            // the current user can open.
            yield return new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(GarmeFen.Portal.OptionItemTypes.Home.Summary),
                Text = UserControlText.Label_Summary,
                ToolTip = UserControlText.Tooltip_Summary,
                ImageContentPath = PortalContent.Controls_UserControls_Images_Summary_svg,
                SortOrder = 42,
                Enabled = Resource.IsPersisted && SecurityService.CanOpen(Resource, User.CurrentUser),
                Group = _profile.IsUsingNewUI() ? null : UserControlText.Label_View,
                IconName = Pelvazo.Web.Core.IconNames.Document,
                MenuGroup = ViewModesMenuGroup
            };

            // Enabled for a persisted resource when the user can manage its security and the
            // Security view is not already open. Text is shown only in the new UI; the old UI
            // shows it as a small top-row icon.
            var viewSecurity = new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(ViewSecurity),
                Text = _profile.IsUsingNewUI() ? UserControlText.Label_Security : null,
                ToolTip = UserControlText.Label_Security,
                ImageContentPath = PortalContent.Controls_UserControls_Images_Security_svg,
                SortOrder = 43,
                Group = _profile.IsUsingNewUI() ? null : UserControlText.Label_View,
                Row = RibbonItemRow.Top,
                Size = OptionItemSize.Small,
                Enabled = Resource.IsPersisted && SecurityService.CanManageSecurity(Resource, User.CurrentUser) && _viewMode != ResourceControlType.Security,
                Accelerator = "c",
                IconName = Pelvazo.Web.Core.IconNames.Security,
                MenuGroup = ViewModesMenuGroup
            };

            // Personal-folder resources always get security disabled. Because this is an else-if,
            // at most one reason is appended to the tooltip, and the personal-folder reason wins.
            if (ResourceHelper.IsInPersonalFolder(Resource))
            {
                viewSecurity.Enabled = false;
                viewSecurity.ToolTip += UserControlText.Label_SecurityDisabledPersonalFolders;
            }
            else if (Resource.AncestryProperties.Any(p => ResourceTypeManager.GetTypeInfo(p.ResourceType).OwnsChildResources))
            {
                viewSecurity.Enabled = false;
                viewSecurity.ToolTip += UserControlText.Label_SecurityDisabledForSubResources;
            }

            yield return viewSecurity;

            // Properties is disabled in Interact mode and otherwise follows the same
            // persisted-and-can-open rule as Summary; it sits in the bottom row beneath Security.
            yield return new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(ViewProperties),
                Text = _profile.IsUsingNewUI() ? UserControlText.Label_Properties : null,
                ToolTip = UserControlText.Label_Properties,
                ImageContentPath = PortalContent.Controls_UserControls_Images_Properties_svg,
                SortOrder = 44,
                Group = _profile.IsUsingNewUI() ? null : UserControlText.Label_View,
                Row = RibbonItemRow.Bottom,
                Size = OptionItemSize.Small,
                Enabled = Resource.IsPersisted && SecurityService.CanOpen(Resource, User.CurrentUser) && _viewMode != ResourceControlType.Interact,
                Accelerator = "o",
                IconName = Pelvazo.Web.Core.IconNames.Properties,
                MenuGroup = ViewModesMenuGroup
            };
        }


        /// <summary>
        /// Populates the Ribbon Options on the Home tab::
        /// Bookmarks
        /// Edit Title
        /// </summary>
        private void PopulateRibbonHomeOptions(PelvazoOptionItemBase tabHome)
        {
            // Bookmarking items (homepage, favorite) are old-UI only; EditTitle below does not
            // depend on the UI style.
            if (!_profile.IsUsingNewUI())
            {
                tabHome.Items.AddRange(BookmarkingItems());
            }

            if (HasAccessToResourceOrganization)
            {
                // Edit Title needs every one of these: a titled resource, Design mode, a browser
                // that supports ContentEditable, design rights for the type, and viewable
                // reporting options.
                if (Resource is IHasTitle && _viewMode == ResourceControlType.Design && UserAgent.Current.Supports(BrowserFeatures.ContentEditable) &&
                    SecurityService.CanDesignType(Resource, User.CurrentUser) && _optionState.CanViewReportingOptions)
                    tabHome.Items.Add(EditTitle());
            }
        }

        private IEnumerable<RibbonItem> BookmarkingItems()
        {
            // Bookmarks require organization access, non-system content, a resource from the
            // current organization and viewable reporting options; the option state then gates
            // each item separately.
            if ((HasAccessToResourceOrganization) &&
                    !Resource.IsSystemContent &&
                    (Resource.Organization.Id == (Guid)GarmeFen.Core.Security.Organization.CurrentSafe.Id) &&
                    (_optionState.CanViewReportingOptions))
            {
                if (_optionState.CanBeSetAsHomepage)
                {
                    yield return SetAsHomePage();
                }
                if (_optionState.CanBeSetAsFavorite)
                {
                    yield return SetAsFavorite();
                }
            }
        }

        /// <summary>
        /// Determines if user is a member of the current organization based on
        /// several different values and allows the Bookmarking item options if that
        /// user is a member.
        /// </summary>
        private bool HasAccessToResourceOrganization
        {
            get
            {
                // Users mapped in the global policy get access straight away. Otherwise, access
                // needs the resource to have an organization with the user mapped in that
                // organization's policy; failing that, only support users get access. Example: not
                // global, resource organization null, leads to the IsSupport result.
                var refine = !GarmeFen.Core.Security.PolicyHelper.Static.IsUserMappedInGlobalPolicy(User.CurrentUser);

                // are we told the user is in a cross organization policy
                if (refine)
                {
                    // The null check on Organization comes first, so a resource with no
                    // organization skips the policy lookup and falls through to the IsSupport
                    // check.
                    refine = !(Resource.Organization != null && GarmeFen.Core.Security.PolicyHelper.Static.IsUserMappedInOrgPolicy(User.CurrentUser, Resource.Organization));

                    if (refine)
                    {
                        return User.CurrentUser.IsSupport;
                    }
                }

                return true;
            }
        }

        private RibbonItem SetAsHomePage()
        {
            // Toggle state comes from comparing the current profile's ResourceHomepage with this
            // resource reference using static Equals; unlike the favorite toggle, no Enabled rule
            // is set here.
            return new ToggleRibbonButton(EventHandlerLocation.Server)
            {
                Name = typeof(GarmeFen.Portal.OptionItemTypes.Home.SetAsHomePage),
                Text = _profile.IsUsingNewUI() ? GarmeFen.Portal.Controls.Settings.SettingsText.Label_Homepage : ResourceControlText.Label_SetAsHomepage,
                SortOrder = 7,
                Group = _profile.IsUsingNewUI() ? null : UserControlText.Group_Options,
                ImageContentPath = PortalContent.Pages_Images_Home_svg,
                Checked = Equals(Profile.CurrentOptions.ResourceHomepage, _resource),
                Accelerator = "h",
                IconName = Pelvazo.Web.Core.IconNames.Home,
                MenuGroup = ResourceOptionsMenuGroup
            };
        }

        private RibbonItem SetAsFavorite()
        {
            // Checked reflects whether the favorites repository lists this resource's Id; the
            // toggle is enabled only for a persisted resource.
            return new ToggleRibbonButton(EventHandlerLocation.Server)
            {
                Name = typeof(GarmeFen.Portal.OptionItemTypes.Home.SetAsFavorite),
                Text = _profile.IsUsingNewUI() ? ResourceControlText.Label_Favorite : ResourceControlText.Label_SetAsFavorite,
                SortOrder = 8,
                Group = _profile.IsUsingNewUI() ? null : UserControlText.Group_Options,
                ImageContentPath = PortalContent.Pages_Images_Star_svg,
                Checked = _favoritesRepository.IsFavorite(_resource.Id),
                Accelerator = "f",
                Enabled = Resource.IsPersisted,
                IconName = Pelvazo.Web.Core.IconNames.StarOutline,
                MenuGroup = ResourceOptionsMenuGroup
            };
        }

        /// <summary>
        /// Static server-side item whose rich tooltip carries the "T_Resource_EditTitle" key
        /// alongside its title and text.
        /// </summary>
        private static RibbonItem EditTitle()
        {
            return new RibbonItem(EventHandlerLocation.Server)
            {
                Name = typeof(GarmeFen.Portal.OptionItemTypes.Home.EditTitle),
                Text = UserControlText.Menu_EditTitle,
                ToolTip = UserControlText.ToolTip_EditTitle,
                RichTooltip = new RichTooltip(UserControlText.ToolTip_EditTitle_Title, UserControlText.ToolTip_EditTitle, "T_Resource_EditTitle"),
                SortOrder = 7,
                Group = UserControlText.Group_Options,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_Title_svg,
                Accelerator = "t"
            };
        }

        /// <summary>
        /// Populates the Ribbon Options on the Home tab::
        /// Theme
        /// Color Theme
        /// </summary>
        /// <param name="tabHome">The tab home.</param>
        private void PopulateRibbonHomeTheme(RibbonItem tabHome)
        {
            // Theme items need Design mode, a themeable resource, design rights for the type and
            // viewable reporting options. The color palette is additionally gated by
            // CanSetColorPalette.
            if (_viewMode == ResourceControlType.Design && Resource is IThemeable && SecurityService.CanDesignType(Resource, User.CurrentUser) && _optionState.CanViewReportingOptions)
            {
                var layoutTheme = LayoutTheme();
                // LayoutTheme returns null when there is nothing to offer, and in that case
                // nothing is added.
                if (layoutTheme != null)
                {
                    tabHome.Items.Add(layoutTheme);
                }

                if (_optionState.CanSetColorPalette)
                {
                    tabHome.Items.AddRange(ColorTheme());
                }
            }
        }

        /// <summary>
        /// The Layout Theme() build the DropDown.
        /// We build the tiles based on the current theme for the resource.
        /// </summary>
        /// <returns>A Layout Theme as a RibbonItem.</returns>
        private PelvazoOptionItemBase LayoutTheme()
        {
            var resourceTypeName = Resource.GetType().Name;

            // Returns null when the view index has no entry for this resource type, rather than
            // letting the indexer run.
            if (!ResourceViewIndex.Static.ContainsKey(resourceTypeName))
            {
                return null;
            }

            var resourceView = ResourceViewIndex.Static[resourceTypeName];

            // Keeps the themes applicable to this type, puts the default theme first (key 0
            // against 1), then orders the rest by name. Example: Blue, Default (the default id)
            // and Amber become Default, Amber, Blue.
            var themes = ThemeHelper.AvailableResourceThemes.Where(theme => theme.ApplicableResourceTypes.Contains(Resource.GetType().Name))
                                    .OrderBy(theme => theme.Id != ThemeHelper.DefaultThemeId ? 1 : 0)
                                    .ThenBy(theme => theme.Name.Value).ToList();

            // No applicable themes means no button at all.
            if (themes.None())
            {
                return null;
            }

            // One thumbnail among the themes makes every theme tile Big; all themes needing
            // thumbnails turns the button into a tile menu. Example: 3 themes with 2 thumbnails
            // gives a DropDown with Big items.
            var anyThemesWithImages = themes.Any(theme => resourceView.ThemePreviewThumbnailUrl(theme.Id) != null);

            var themeButton = BuildBaseApplyThemeButton(themes.All(theme => resourceView.ThemePreviewThumbnailUrl(theme.Id) != null));

            // The running index becomes each tile's sort order, so tiles keep the default-first,
            // then-by-name order starting at 0.
            var i = 0;
            foreach (var theme in themes)
            {
                themeButton.Items.Add(CreateThemeItem(resourceView, anyThemesWithImages, theme.Name.Value, theme.Id, i++));
            }

            return themeButton;
        }

        /// <summary>
        /// Colors the theme.
        /// We build the DropDown with the color themes.
        /// </summary>
        /// <returns>The colors theme like a RibbonItem</returns>
        private IEnumerable<PelvazoOptionItemBase> ColorTheme()
        {
            // The factory may return null, in which case the sequence is empty; otherwise the
            // palette gets sort order 200, after the theme button's 100.
            var itemColorPallete = _colorPaletteFactory.CreateWithDefault(typeof(ApplyColor), UserControlText.Group_Options, Resource);
            if (itemColorPallete != null)
            {
                itemColorPallete.SortOrder = 200;
                itemColorPallete.Accelerator = "f c";
                yield return itemColorPallete;
            }
        }

        /// <summary>
        /// Creates theme tile item specifying the thumbnail, title and description.
        /// </summary>
        /// <param name="resourceView">The resource view</param>
        /// <param name="anyThemesWithImages">if set to <c>true</c> [any themes with images].</param>
        /// <param name="themeName">Name of the theme.</param>
        /// <param name="themeId">The theme id.</param>
        /// <param name="sortOrder">The sort order.</param>
        /// <returns>The theme tile as a RibbonItem</returns>
        private static RibbonItem CreateThemeItem(IResourceView resourceView, bool anyThemesWithImages, string themeName, Guid themeId, int sortOrder)
        {
            // Every theme tile shares the ApplyTheme name, so IdSuffix (the Guid in "N" format: 32
            // hex digits, no hyphens) tells them apart.
            return new RibbonItem(EventHandlerLocation.Server)
            {
                Name = typeof(ApplyTheme),
                IdSuffix = themeId.ToString("N"),
                SortOrder = sortOrder,
                Text = themeName,
                ToolTip = themeName,
                Group = UserControlText.Group_Options,
                ImageUrl = resourceView.ThemePreviewThumbnailUrl(themeId),
                Enabled = true,
                Size = anyThemesWithImages ? OptionItemSize.Big : OptionItemSize.Small
            };
        }

        private static RibbonItem BuildBaseApplyThemeButton(bool isTileMenu)
        {
            // TileMenu and DropDown are configured identically below; only the container type
            // depends on whether every theme has a thumbnail.
            var applyThemeButton = isTileMenu
                    ? new TileMenu()
                    : new DropDown();

            applyThemeButton.Name = typeof(ApplyTheme);
            applyThemeButton.SortOrder = 100;
            applyThemeButton.Group = UserControlText.Group_Options;
            applyThemeButton.Text = UserControlText.Label_ApplyTheme;
            applyThemeButton.ToolTip = UserControlText.ToolTip_ApplyTheme;
            applyThemeButton.RichTooltip = new RichTooltip(UserControlText.ToolTip_ApplyTheme_Title, UserControlText.ToolTip_ApplyTheme, "T_Resource_Theme");
            applyThemeButton.ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_ApplyTheme_svg;
            applyThemeButton.Size = OptionItemSize.Big;
            applyThemeButton.Accelerator = "f t";

            return applyThemeButton;
        }

        private RibbonItem DataTab()
        {
            // Starts from the shared Data tab template; each following block adds at most one
            // item.
            RibbonItem dataTab = GarmeFen.Portal.OptionItemTypes.Tabs.Data.CreateTab();

            // The placeholder toggle is old-UI only and needs both CanTogglePlaceholders and
            // viewable reporting options; its checked state mirrors the current placeholder
            // visibility.
            if (_optionState.CanTogglePlaceholders && _optionState.CanViewReportingOptions && !_profile.IsUsingNewUI())
            {
                var togglePlaceholders = new ToggleRibbonButton(EventHandlerLocation.Client)
                {
                    Name = typeof(ToggleDesignControls),
                    SortOrder = 17,
                    Group = UserControlText.Group_Show,
                    Text = UserControlText.Label_ToggleDesignControls,
                    ToolTip = UserControlText.ToolTip_ToggleDesignControls,
                    ImageContentPath = PortalContent.Controls_UserControls_Images_TogglePlaceHolders_svg,
                    IconClass = PortalContent.Controls_UserControls_Images_TogglePlaceHolders_svg.CssClass(),
                    DisplayTargets = OptionDisplayTargets.Ribbon | OptionDisplayTargets.QuickAccess,
                    Checked = _optionState.DesignPlaceholdersVisible,
                    Accelerator = "d"
                };

                dataTab.Items.Add(togglePlaceholders);
            }

            // Change Data Source needs a resource view mode, a connection that may be changed,
            // design rights and the old UI.
            if (_viewMode.IsResourceViewMode() && ResourceCanChangeConnection() && SecurityService.CanDesignType(Resource, User.CurrentUser) && !_profile.IsUsingNewUI())
            {
                // Cube-connected resources get cube-specific text and tooltip; all others get the
                // generic data source wording.
                bool isCubeRequiringVisualCube = Resource is IRequiresACubeConnection && SecurityService.CanDesignType(Resource, User.CurrentUser);

                var changeCube = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(ChangeDataSource),
                    Text = isCubeRequiringVisualCube ? UserControlText.Label_ChangeCube : UserControlText.Label_ChangeDataSource,
                    ToolTip = isCubeRequiringVisualCube ? UserControlText.ToolTip_ChangeCube : UserControlText.ToolTip_ChangeDataSource,
                    ImageContentPath = PortalContent.Controls_UserControls_Images_ChangeCube_svg,
                    SortOrder = 5,
                    Group = UserControlText.Group_Data,
                    Accelerator = "c"
                };

                dataTab.Items.Add(changeCube);
            }

            // Old UI puts refresh here; the new UI gets it from ToolbarTab instead.
            if (!_profile.IsUsingNewUI())
            {
                dataTab.Items.AddRange(RefreshButton());
            }

            return dataTab;
        }

        private IEnumerable<RibbonItem> RefreshButton()
        {
            // Yields nothing unless the option state marks the current resource as refreshable.
            if (_optionState.IsCurrentRefreshable)
            {
                yield return new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(RefreshData),
                    Text = UserControlText.Label_RefreshData,
                    ToolTip = UserControlText.ToolTip_RefreshData,
                    ImageContentPath = PortalContent.Pages_Images_Refresh_svg,
                    IconClass = PortalContent.Pages_Images_Refresh_svg.CssClass(),
                    DisplayTargets = OptionDisplayTargets.Ribbon | OptionDisplayTargets.QuickAccess,
                    SortOrder = _profile.IsUsingNewUI() ? 7 : 0,
                    Group = UserControlText.Group_Data,
                    Accelerator = "r",
                    Shortcuts = { "ctrl+r" },
                    IconName = Pelvazo.Web.Core.IconNames.Refresh
                };
            }
        }

        private bool ResourceCanChangeConnection()
        {
            // Inherited cube connections cannot be changed. The comparison with true treats any
            // other result, including the case of a resource that isn't IRequiresACubeConnection,
            // as no match.
            if (Resource.IfIs((IRequiresACubeConnection r) => r.Connection is GarmeFen.Core.Resources.DataSources.IInheritedCubeConnectionInfo) == true)
            {
                return false;
            }

            // Otherwise only resources that require a server connection can change it; all other
            // resource types get no change-connection item.
            return Resource is IRequiresAServerConnection;
        }
    }
}
