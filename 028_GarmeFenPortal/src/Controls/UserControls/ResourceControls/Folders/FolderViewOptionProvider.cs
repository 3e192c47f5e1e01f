/*
 * Builds the ribbon for a folder view, deciding which option items appear along with their groups,
 * icons, shortcuts and starting enabled state, and how each item reaches its handler. GetItems
 * joins three lazily built tabs (New, Folder and Solutions). Most of their items are gated by the
 * current user's rights on the folder, which is read through ResourceInstance. Server items are
 * tied to FolderView methods by GetPostbackActions, and client items are tied to script function
 * names by GetClientEventMappings. Init must run before the items are enumerated, because the
 * Paste item reads the session clipboard that Init supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.UI;
using GarmeFen.Portal.Client.ResourceTranslation;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Folders;
using GarmeFen.Portal.Helpers.Compatibility;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes;
using GarmeFen.Portal.OptionItemTypes.Folder;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using Pelvazo.Collections;
using Pelvazo.UI;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core.Localization;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Folders
{
    /// <summary>
    /// Serializable, with a protected (SerializationInfo, StreamingContext) constructor, so the
    /// provider can be stored and rebuilt. The clipboard is not part of that state and is supplied
    /// again by Init.
    /// </summary>
    [Serializable]
    public class FolderViewOptionProvider : ControlOptionProvider<FolderView>
    {
        /// <summary>
        /// Set only by the callback in Init, so it is null until then. EditGroup dereferences it
        /// when the user may manage resources.
        /// </summary>
        private ISessionStateClipboard _clipboard;
        /// <summary>
        /// Taken from the first FolderResourceView in the static view index each time an instance
        /// is constructed, by either constructor. First throws if the index holds none. Its only
        /// use here is the icon path of the Folder tab's New Folder item.
        /// </summary>
        private readonly FolderResourceView _resourceView = ResourceViewIndex.Static.Values.OfType<FolderResourceView>().First();

        public FolderViewOptionProvider() :base() { }

        /// <summary>
        /// Deserialization constructor. Field initializers still run here, so _resourceView is
        /// looked up again, while _clipboard stays null until Init.
        /// </summary>
        protected FolderViewOptionProvider(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes these variables with values from the state pocket when
        /// this class is being rehydrated from the state pocket.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            // Resolves the ISessionStateClipboard tied to this control's state pocket key and
            // keeps it in _clipboard, where it decides the Paste item's starting state.
            FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey).With<ISessionStateClipboard>(clipboard => { _clipboard = clipboard; });
        }

        /// <summary>
        /// Returns an enumerable group of tab containers to be rendered on the ribbon for the current folder.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            // Each tab method is an iterator, so no permission check or item building happens
            // until the result is enumerated. The tabs then come out in the order New, Folder,
            // Solutions. New contributes zero or one tab and the other two contribute one each, so
            // the sequence holds two or three tabs.
            return Enumerable.Empty<PelvazoOptionItemBase>()
                // New Tab
                .Concat(RibbonTabNew())
                // Folder Tab
                .Concat(RibbonTabFolder())
                .Concat(RibbonTabSolutions());
        }

        /// <summary>
        /// Returns an enumberable of mappings for each option item to an
        /// action on a controller.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            // No item is routed to a controller action. Every item goes through either a postback
            // mapping or a client mapping.
            yield break;
        }

        /// <summary>
        /// Returns an enumberable of mappings for each option item to a
        /// method on the given control.
        /// </summary>
        /// <param name="control">The control that implements the postback actions.</param>
        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(FolderView control)
        {
            // Refresh
            yield return new PelvazoOptionItemMapping(typeof(Refresh), control.Ribbon_Refresh);
            // Copy
            yield return new PelvazoOptionItemMapping(typeof(Copy), control.CopyResourceEventHandler);
            // Cut
            yield return new PelvazoOptionItemMapping(typeof(Cut), control.CutResourceEventHandler);
            // Paste
            yield return new PelvazoOptionItemMapping(typeof(Paste), control.PasteResourceEventHandler);
            // Delete
            yield return new PelvazoOptionItemMapping(typeof(Delete), control.DeleteResourceEventHandler);
            // Rename
            yield return new PelvazoOptionItemMapping(typeof(Rename), control.RenameResourceEventHandler);
            // Open properties
            yield return new PelvazoOptionItemMapping(typeof(Properties), control.Ribbon_OpenProperties);
            // Open Security
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Folder.Security), control.Ribbon_OpenSecurity);
            // ReviewCalculcations Report
            yield return new PelvazoOptionItemMapping(typeof(ReviewCalculations), control.Ribbon_ReviewCalculations);
            // Validate Cube Mapping
            yield return new PelvazoOptionItemMapping(typeof(Validate), control.Ribbon_ValidateResource);
            // Change Connection
            yield return new PelvazoOptionItemMapping(typeof(ChangeConnection), control.Ribbon_ChangeConnection);
            // Missing Members
            yield return new PelvazoOptionItemMapping(typeof(MissingMembers), control.Ribbon_MissingMembers);
            // Map Resources
            yield return new PelvazoOptionItemMapping(typeof(MapResources), control.Ribbon_MapResources);
            //Resource Translation
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Folder.ResourceTranslation), control.Ribbon_ResourceTranslation);
        }

        /// <summary>
        /// Adds client-side mappings to those returned by the base, each pairing a client option
        /// item type with the script function the control calls. Some types share a function:
        /// NewFolder in the Folder tab and New.Folder in the New tab both call createFolder, and
        /// Import and ImportNew both call importSet. Server-side items are listed instead in
        /// GetPostbackActions, which maps fourteen item types, one for each server item built in
        /// this class, to FolderView handlers.
        /// </summary>
        public override IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
        {
            return base.GetClientEventMappings(control).Append(
                new ClientEventMapping(control, "createFolder", typeof(NewFolder)),
                new ClientEventMapping(control, "createFolder", typeof(New.Folder)), // using the New folder option item.
                new ClientEventMapping(control, "uploadFile", typeof(Upload)),
                new ClientEventMapping(control, "onExportClick", typeof(Export)),
                new ClientEventMapping(control, "importSet", typeof(Import)),
                new ClientEventMapping(control, "importSet", typeof(ImportNew)),
                new ClientEventMapping(control, "folderSummary", typeof(Summary)),
                new ClientEventMapping(control, "folderCompare", typeof(Compare)),
                new ClientEventMapping(control, "startSolutionTest", typeof(StartSolutionTest))
            );
        }

        #region Private Properties
        /// <summary>
        /// Every read fetches the resource reference from the control state pocket, reloads it from
        /// persistence and returns the writable resource cast to Folder. Each access during one
        /// ribbon build therefore repeats that reload. The cast throws if the referenced resource
        /// is not a Folder.
        /// </summary>
        private GarmeFen.Core.Resources.Folder ResourceInstance
        {
            get
            {
                var resourceReference = (IResourceReference)ControlStatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey];
                resourceReference.RefreshFromPersistence();
                return (GarmeFen.Core.Resources.Folder)resourceReference.ResourceForWrite;
            }
        }

        #endregion

        /// <summary>
        /// Represents the options in the New tab. There is a New group.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> RibbonTabNew()
        {
            // Without the right to manage resources, the New tab is left out of the sequence
            // entirely rather than shown empty.
            if (!SecurityService.CanManageResources(ResourceInstance, User.CurrentUser))
            {
                yield break;
            }

            // The container comes from the New tab factory, and the folder-create item below is
            // the only item this provider puts in it.
            var optionNewTab = OptionItemTypes.Tabs.New.CreateTab();

            // Client-side item whose label is the localized name of the current resource's type.
            // It shows on both the ribbon and the quick access bar, and its createFolder handler
            // comes from GetClientEventMappings.
            var optionFolderCreate = new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(New.Folder),
                Text = ResourceTypeManager.GetLocalizedResourceTypeName(ResourceInstance.GetType()),
                ToolTip = FolderText.Label_NewFolder,
                Group = UserControlText.Menu_New,
                SortOrder = 250,
                IconClass = Pelvazo.Web.Core.WebCoreContent.Images_Sprited_folder_svg.CssClass(),
                DisplayTargets = OptionDisplayTargets.Ribbon | OptionDisplayTargets.QuickAccess,
                IconName = IconNames.Folder
            };
            optionNewTab.Items.Add(optionFolderCreate);

            // The tab is yielded only after its item has been added, and it is the sole element of
            // this sequence.
            yield return optionNewTab;
        }

        /// <summary>
        /// Represents the options in the Folder tab. There is a Folder, Edit, View, Resolve and Import Export group.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> RibbonTabFolder()
        {
            // Top-level Folder tab with SortOrder 3 and accelerator "f". It has no handler of its
            // own (EventHandlerLocation.None) and only holds the grouped items.
            var optionFolder = new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(OptionItemTypes.Tabs.Folder),
                Text = FolderText.Label_Category_Folder,
                ToolTip = FolderText.ToolTip_Category_Folder,
                SortOrder = 3,
                Accelerator = "f"
            };
            
            // Each group method adds its items to optionFolder in place, so the tab is fully
            // populated before it is yielded. Items from different groups share one Items list and
            // are told apart by their Group text, not by separate containers.
            FolderGroup(optionFolder);
            EditGroup(optionFolder);
            ViewGroup(optionFolder);
            ResolveGroup(optionFolder);
            ImportExportGroup(optionFolder);

            yield return optionFolder;
        }

        /// <summary>
        /// Static because it reads no instance state. Unlike the other two tabs, nothing here
        /// checks the user's rights.
        /// </summary>
        private static IEnumerable<PelvazoOptionItemBase> RibbonTabSolutions()
        {
            // The labels here are fixed English strings rather than localized text resources.
            var solutionsTab = new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(OptionItemTypes.Tabs.Solutions),
                Text = "Solutions",
                ToolTip = "Solutions",
                SortOrder = 4
            };

            // When the solution development switch is off, the tab is still yielded but holds no
            // items.
            if (WebCoreSwitch.SolutionDevelopment.Enabled)
            {
                var optionSolutions = new RibbonItem(EventHandlerLocation.Client)
                {
                    Name = typeof(StartSolutionTest),
                    Text = "Start Solution Test",
                    ToolTip = "Start Solution Test",
                    Group = "Solutions",
                    SortOrder = 0,
                    ImageContentPath = WebCoreContent.Images_Upload_svg
                };
                // StartSolutionTest is a client item, and GetClientEventMappings sends it to
                // startSolutionTest.
                solutionsTab.Items.Add(optionSolutions);
            }

            yield return solutionsTab;
        }

        /// <summary>
        /// Represents the options in the Folder group.
        /// </summary>
        private void FolderGroup(RibbonItem optionFolder)
        {
            // New Folder
            if (SecurityService.CanManageResources(ResourceInstance, User.CurrentUser))
            {
                // Uses the NewFolder type, which shares the createFolder client handler with the
                // New tab's item. Its icon comes from the folder resource view found at
                // construction.
                var optionFolderCreateFromFolder = new RibbonItem(EventHandlerLocation.Client)
                {
                    Name = typeof(NewFolder),
                    Text = FolderText.Label_NewFolder,
                    Group = UserControlText.Group_Folder,
                    SortOrder = 20,
                    ImageContentPath = _resourceView.IconPath()
                };
                optionFolder.Items.Add(optionFolderCreateFromFolder);
            }

            // Refresh
            var optionRefresh = new RibbonItem(EventHandlerLocation.Server)
            {
                Name = typeof(Refresh),
                Text = FolderText.Label_Refresh,
                ToolTip = FolderText.ToolTip_Refresh,
                Group = UserControlText.Group_Folder,
                SortOrder = 22,
                ImageContentPath = PortalContent.Pages_Images_Refresh_svg,
                Shortcuts = {"ctrl+r"},
            };
            // Refresh is added for every user, runs on the server through Ribbon_Refresh and
            // carries ctrl+r.
            optionFolder.Items.Add(optionRefresh);
        }

        /// <summary>
        /// Represents the options in the Edit group.
        /// </summary>
        private void EditGroup(RibbonItem optionFolder)
        {
            // Copy
            var optionCopy = new RibbonItem(EventHandlerLocation.Server)
            {
                Name = typeof(Copy),
                Text = FolderText.Label_Copy,
                ToolTip = FolderText.ToolTip_Copy,
                Group = UserControlText.Label_Edit,
                SortOrder = 32,
                Enabled = false,
                ImageContentPath = PortalContent.Controls_UserControls_Images_Copy_svg,
                Shortcuts = {"ctrl+c"}
            };
            // Copy is added for every user but starts disabled. The Cut, Paste, Delete, Rename and
            // translation items below need the manage-resources right.
            optionFolder.Items.Add(optionCopy);

            if (SecurityService.CanManageResources(ResourceInstance, User.CurrentUser))
            {
                // Cut
                var optionCut = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(Cut),
                    Text = FolderText.Label_Cut,
                    ToolTip = FolderText.ToolTip_Cut,
                    Group = UserControlText.Label_Edit,
                    SortOrder = 30,
                    Enabled = false,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Folders_Images_Cut_svg,
                    Shortcuts = {"ctrl+x"}
                };
                // Cut has SortOrder 30, below Copy's 32, even though it is added after Copy.
                optionFolder.Items.Add(optionCut);

                // Paste
                var optionPaste = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(Paste),
                    Text = FolderText.Label_Paste,
                    ToolTip = FolderText.ToolTip_Paste,
                    Group = UserControlText.Label_Edit,
                    SortOrder = 34,
                    Enabled = _clipboard.PendingOperation != PasteOperation.None,
                    ImageContentPath = PortalContent.Controls_UserControls_Images_Paste_svg,
                    Shortcuts = {"ctrl+v"}
                };
                // Paste is the only Edit item whose starting state depends on data. It is enabled
                // when the clipboard's PendingOperation is anything other than None, which is why
                // Init must have set _clipboard before this runs.
                optionFolder.Items.Add(optionPaste);
            }
            // The same manage-resources check is repeated for Delete, Rename and the translation
            // item. Each repetition reads ResourceInstance again, which reloads the folder from
            // persistence.
            if (SecurityService.CanManageResources(ResourceInstance, User.CurrentUser))
            {
                // Delete
                var optionDelete = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(Delete),
                    Text = FolderText.Label_Delete,
                    ToolTip = FolderText.ToolTip_Delete,
                    Group = UserControlText.Label_Edit,
                    SortOrder = 36,
                    Enabled = false,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Folders_Images_Delete_svg,
                    Shortcuts = {"Delete"}
                };
                optionFolder.Items.Add(optionDelete);
            }
            if (SecurityService.CanManageResources(ResourceInstance, User.CurrentUser))
            {
                // Rename and the translation item have no keyboard shortcut, unlike Copy, Cut,
                // Paste and Delete.
                var optionRename = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(Rename),
                    Text = FolderText.Label_Rename,
                    ToolTip = FolderText.ToolTip_Rename,
                    Group = UserControlText.Label_Edit,
                    SortOrder = 39,
                    Enabled = false,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Edit_svg
                };
                optionFolder.Items.Add(optionRename);
            }
            
            if (SecurityService.CanManageResources(ResourceInstance, User.CurrentUser))
            {
                // The translation item starts enabled, while Copy, Cut, Delete and Rename start
                // disabled. It has the same SortOrder 40 as Properties in the View group.
                var resourceTranslation = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.Folder.ResourceTranslation),
                    Text = ResourceTranslationText.Label_ResourceTranslation,
                    ToolTip = ResourceTranslationText.Tooltip_ResourceTranslation,
                    Group = UserControlText.Label_Edit,
                    SortOrder = 40,
                    Enabled = true,
                    ImageContentPath = PortalContent.Images_Translation_svg
                };
                optionFolder.Items.Add(resourceTranslation);
            }
        }
        
        /// <summary>Represents a group of option items on view folders.</summary>
        /// <remarks>There is a Group: Views; (View options): Properties, Security.</remarks>
        private void ViewGroup(RibbonItem optionFolder)
        {
            // Properties
            var optionProperties = new RibbonItem(EventHandlerLocation.Server)
            {
                Name = typeof(Properties),
                Text = UserControlText.Label_Properties,
                ToolTip = UserControlText.Label_Properties,
                Group = UserControlText.Group_View,
                SortOrder = 40,
                Enabled = false,
                ImageContentPath = PortalContent.Controls_UserControls_Images_Properties_svg,
                Shortcuts = { "alt+Enter" }
            };
            // Properties is shown to every user, starts disabled and carries alt+Enter. Its
            // postback handler is Ribbon_OpenProperties.
            optionFolder.Items.Add(optionProperties);

            // Security is gated by the separate manage-security right rather than the
            // manage-resources right used elsewhere.
            if (SecurityService.CanManageSecurity(ResourceInstance, User.CurrentUser))
            {
                var optionSecurity = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.Folder.Security),
                    Text = UserControlText.Label_Security,
                    ToolTip = UserControlText.Label_Security,
                    Group = UserControlText.Group_View,
                    SortOrder = 41,
                    Enabled = false,
                    ImageContentPath = PortalContent.Controls_UserControls_Images_Security_svg
                };
                // For a resource in a personal folder the item is still added and still starts
                // disabled, but the personal-folder notice is appended to its tooltip.
                if (ResourceHelper.IsInPersonalFolder(ResourceInstance))
                {
                    optionSecurity.ToolTip += UserControlText.Label_SecurityDisabledPersonalFolders;
                }
                optionFolder.Items.Add(optionSecurity);
            }

            // Summary and Compare are small client-side items shown on the ribbon only, placed in
            // the top and bottom rows respectively. Both start enabled and call folderSummary and
            // folderCompare. Their group text comes from UserControlText.Label_View, whereas
            // Properties and Security use UserControlText.Group_View.
            var optionSummary = new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(Summary),
                Text = UserControlText.Label_Summary,
                ToolTip = UserControlText.Tooltip_Summary,
                ImageContentPath = PortalContent.Controls_UserControls_Images_Summary_svg,
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 42,
                Row = RibbonItemRow.Top,
                Size = OptionItemSize.Small,
                Enabled = true,
                Group = UserControlText.Label_View,
            };
            optionFolder.Items.Add(optionSummary);

            var optionCompare = new RibbonItem(EventHandlerLocation.Client)
            {
                Name = typeof(Compare),
                Text = Controls.ResourceSummaryText.Label_Compare,
                ToolTip = Controls.ResourceSummaryText.Tooltip_Compare,
                ImageContentPath = PortalContent.Controls_UserControls_Images_Compare_svg,
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 43,
                Row = RibbonItemRow.Bottom,
                Size = OptionItemSize.Small,
                Enabled = true,
                Group = UserControlText.Label_View,
            };
            optionFolder.Items.Add(optionCompare);
        }

        /// <summary>
        /// Represents the options in the Resolve group.
        /// </summary>
        private void ResolveGroup(RibbonItem optionFolder)
        {
            // Both rights are required: manage resources on the folder and CreateObject on its
            // organization. The && short-circuits, so the organization is not read or checked when
            // the first test fails. All five Resolve items run on the server and start disabled.
            if (SecurityService.CanManageResources(ResourceInstance, User.CurrentUser) && SecurityService.CanPerform(ResourceInstance.Organization, ResourceDesignPermissionAction.CreateObject, User.CurrentUser))
            {
                var optionChangeConnection = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(ChangeConnection),
                    Text = FolderText.Label_ChangeConnection,
                    ToolTip = FolderText.ToolTip_ChangeConnection,
                    Group = UserControlText.Group_Resolve,
                    SortOrder = 42,
                    Enabled = false,
                    ImageContentPath = PortalContent.Controls_UserControls_Images_ChangeCube_svg
                };
                optionFolder.Items.Add(optionChangeConnection);

                var optionReviewCalculations = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(ReviewCalculations),
                    Text = FolderText.Label_ReviewCalculations,
                    ToolTip = FolderText.ToolTip_ReviewCalculations,
                    Group = UserControlText.Group_Resolve,
                    SortOrder = 43,
                    Enabled = false,
                    ImageContentPath = PortalContent.Images_ReviewCalculations_svg
                };
                optionFolder.Items.Add(optionReviewCalculations);

                var optionMapResources = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(MapResources),
                    Text = FolderText.Label_MapResources,
                    ToolTip = FolderText.ToolTip_MapResources,
                    Group = UserControlText.Group_Resolve,
                    SortOrder = 44,
                    Enabled = false,
                    ImageContentPath = PortalContent.Controls_UserControls_Images_MapResources_svg
                };
                optionFolder.Items.Add(optionMapResources);

                var optionMissingMembers = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(MissingMembers),
                    Text = FolderText.Label_MissingMembers,
                    ToolTip = FolderText.ToolTip_MissingMembers,
                    Group = UserControlText.Group_Resolve,
                    SortOrder = 45,
                    Enabled = false,
                    ImageContentPath = PortalContent.Controls_UserControls_Images_MissingMembers_svg
                };
                optionFolder.Items.Add(optionMissingMembers);

                var optionValidate = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(Validate),
                    Text = FolderText.Label_Validate,
                    ToolTip = FolderText.ToolTip_Validate,
                    Group = UserControlText.Group_Resolve,
                    SortOrder = 46,
                    Enabled = false,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Folders_Images_Validate_svg
                };
                optionFolder.Items.Add(optionValidate);
            }
        }

        /// <summary>
        /// Represents the options in the import export group on the folder tab.
        /// </summary>
        private void ImportExportGroup(RibbonItem optionFolder)
        {
            // The whole Import/Export block, including the organization-admin branch, is skipped
            // when the current user agent does not report upload support.
            if (UserAgent.Current.Supports(BrowserFeatures.Upload))
            {
                // Import / Export Group
                if (SecurityService.CanImport(ResourceInstance, User.CurrentUser))
                {
                    // Upload
                    var optionUpload = new RibbonItem(EventHandlerLocation.Client)
                    {
                        Name = typeof(Upload),
                        Text = FolderText.Label_Upload,
                        ToolTip = FolderText.ToolTip_Upload,
                        Group = UserControlText.Group_ImportExport,
                        SortOrder = 38,
                        ImageContentPath = WebCoreContent.Images_Upload_svg
                    };
                    // Upload and Import are added together under the import right. The Import item
                    // uses the ImportNew type, which GetClientEventMappings sends to importSet.
                    optionFolder.Items.Add(optionUpload);

                    // Import
                    var optionImport = new RibbonItem(EventHandlerLocation.Client)
                    {
                        Name = typeof(ImportNew),
                        Text = FolderText.Label_Import,
                        ToolTip = FolderText.ToolTip_Import,
                        Group = UserControlText.Group_ImportExport,
                        SortOrder = 60,
                        ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Folders_Images_Import_svg
                    };
                    optionFolder.Items.Add(optionImport);
                }
                // The null test comes first, so CanPerform is never reached for a folder without
                // an organization.
                if (ResourceInstance.Organization != null && SecurityService.CanPerform(ResourceInstance.Organization, OrganizationPermissionAction.Admin, User.CurrentUser))
                {
                    // Organization admins also get FolderOptionProvider.PopulateHomeTab applied to
                    // this same Folder tab.
                    FolderOptionProvider.PopulateHomeTab(optionFolder);    
                }
            }
        }
    }
}
