/*
 * Catalogs the shared web core's client files (JavaScript, TSX, SVG and PNG, judged by their
 * extensions) as typed ContentPath constants, and registers the class with Autofac as one shared
 * IContentListing. Each constant pairs the same root literal "SharedSource/Web.Core" with a
 * slash-separated relative path, and each is a public static readonly field, so other code names a
 * file through a compile-time member instead of a loose string. A separate static Source field
 * holds the IContentSource for this content. All fields are built by the type's static
 * initializer, apart from any instance the container creates, so no call order is needed beyond
 * first touching the type.
 */
using Autofac.AttributeExtensions;
using Pelvazo.IO;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// Autofac.AttributeExtensions reads this attribute when the container is built: it creates a
    /// single shared instance for the container and exposes it as IContentListing, so consumers
    /// resolve the interface and all of them get the same object. Every member declared in this
    /// class is static, so that instance carries no state of its own beyond whatever the base class
    /// keeps; the path constants below exist once per type no matter how many times the listing is
    /// resolved.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IContentListing) })]
    public class WebCoreContent : StaticContentListing
    {
        // Declared before every path field, so in C# textual order it is the first static
        // initializer to run. The class has no static constructor, so the runtime may run these
        // initializers at any point before the first static field is read, not necessarily at
        // first use. If constructing WebCoreContentSource throws, the whole type initializer
        // fails, and from then on every read of any field in this class throws
        // TypeInitializationException, not only reads of Source.
        public static readonly IContentSource Source = new WebCoreContentSource();

        // Naming rule used down the whole list: take the relative path, turn each '/', '.' and '-'
        // into '_', and keep the letter case as it is. Here "Client/AngularWrapper.tsx" becomes
        // Client_AngularWrapper_tsx. Because the extension is part of the name, moving a file from
        // .js to .tsx also renames its field, and any code that names the old field then stops
        // compiling.
        public static readonly ContentPath Client_AngularWrapper_tsx = new ContentPath("SharedSource/Web.Core", @"Client/AngularWrapper.tsx");
        // The first argument is the same root literal on every line, so changing the root means
        // editing each declaration. The relative path is a verbatim (@) string, which turns off
        // escape sequences; the paths use forward slashes, so nothing here depends on that, but a
        // backslash typed into one of these strings would stay a literal backslash.
        public static readonly ContentPath Client_ApplicationSettingsModel_js = new ContentPath("SharedSource/Web.Core", @"Client/ApplicationSettingsModel.js");
        public static readonly ContentPath Client_AuthenticationProtocol_js = new ContentPath("SharedSource/Web.Core", @"Client/AuthenticationProtocol.js");
        public static readonly ContentPath Client_AzureSqlWarehouseDatabaseType_js = new ContentPath("SharedSource/Web.Core", @"Client/AzureSqlWarehouseDatabaseType.js");
        public static readonly ContentPath Client_BalloonTip_js = new ContentPath("SharedSource/Web.Core", @"Client/BalloonTip.js");
        public static readonly ContentPath Client_BrowserFeatureDetector_js = new ContentPath("SharedSource/Web.Core", @"Client/BrowserFeatureDetector.js");
        public static readonly ContentPath Client_ClipboardService_js = new ContentPath("SharedSource/Web.Core", @"Client/ClipboardService.js");
        public static readonly ContentPath Client_ColorPicker_tsx = new ContentPath("SharedSource/Web.Core", @"Client/ColorPicker.tsx");
        // A file named Command.js exists in two places, Client/Command.js here and
        // Scripts/Command.js further down. The folder prefix is what keeps the two field names
        // apart (Client_Command_js against Scripts_Command_js), so the folder part of a name must
        // never be dropped when adding an entry.
        public static readonly ContentPath Client_Command_js = new ContentPath("SharedSource/Web.Core", @"Client/Command.js");
        public static readonly ContentPath Client_ComponentDecorator_js = new ContentPath("SharedSource/Web.Core", @"Client/ComponentDecorator.js");
        public static readonly ContentPath Client_ConflictResolution_js = new ContentPath("SharedSource/Web.Core", @"Client/ConflictResolution.js");
        public static readonly ContentPath Client_ConnectAsAccount_js = new ContentPath("SharedSource/Web.Core", @"Client/ConnectAsAccount.js");
        public static readonly ContentPath Client_CopilotContextType_js = new ContentPath("SharedSource/Web.Core", @"Client/CopilotContextType.js");
        public static readonly ContentPath Client_CopilotSuggestionCategory_js = new ContentPath("SharedSource/Web.Core", @"Client/CopilotSuggestionCategory.js");
        public static readonly ContentPath Client_CubeServerType_js = new ContentPath("SharedSource/Web.Core", @"Client/CubeServerType.js");
        public static readonly ContentPath Client_CultureProvider_js = new ContentPath("SharedSource/Web.Core", @"Client/CultureProvider.js");
        public static readonly ContentPath Client_CultureViewModel_js = new ContentPath("SharedSource/Web.Core", @"Client/CultureViewModel.js");
        public static readonly ContentPath Client_CultureViewModelFactory_js = new ContentPath("SharedSource/Web.Core", @"Client/CultureViewModelFactory.js");
        // First subfolder entry. The folder name becomes its own segment, so
        // "Client/Culture/CultureStore.js" gives Client_Culture_CultureStore_js, while a file
        // "Client/CultureStore.js" at the root would give Client_CultureStore_js. The two cannot
        // be confused even though Culture is also a prefix of the root-level files just above.
        public static readonly ContentPath Client_Culture_CultureStore_js = new ContentPath("SharedSource/Web.Core", @"Client/Culture/CultureStore.js");
        public static readonly ContentPath Client_Culture_ICultureProvider_js = new ContentPath("SharedSource/Web.Core", @"Client/Culture/ICultureProvider.js");
        public static readonly ContentPath Client_Culture_LazyCultureStore_js = new ContentPath("SharedSource/Web.Core", @"Client/Culture/LazyCultureStore.js");
        public static readonly ContentPath Client_DataHubStyling_js = new ContentPath("SharedSource/Web.Core", @"Client/DataHubStyling.js");
        public static readonly ContentPath Client_DemonstrationConfig_js = new ContentPath("SharedSource/Web.Core", @"Client/DemonstrationConfig.js");
        // Entries under Client/DesignBar mix .tsx and .js files. Field order roughly follows an
        // ordinal sort of the field names, which is why this folder comes after
        // DemonstrationConfig: at the eighth character 'e' (101) sorts after 'D' wait, comparing
        // "Client_De" then 's' (115) against 'm' (109) puts DemonstrationConfig first. Placement
        // has no effect on any value, because each initializer reads only its own two literals.
        public static readonly ContentPath Client_DesignBar_AngularDesignPanels_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/AngularDesignPanels.tsx");
        public static readonly ContentPath Client_DesignBar_CommonResourceDesignPanels_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/CommonResourceDesignPanels.tsx");
        public static readonly ContentPath Client_DesignBar_ConflictIndicator_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/ConflictIndicator.tsx");
        public static readonly ContentPath Client_DesignBar_DesignPanel_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/DesignPanel.tsx");
        public static readonly ContentPath Client_DesignBar_DesignPanelProvider_js = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/DesignPanelProvider.js");
        public static readonly ContentPath Client_DesignBar_PanelSection_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/PanelSection.tsx");
        public static readonly ContentPath Client_DesignBar_RefreshButton_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/RefreshButton.tsx");
        public static readonly ContentPath Client_DesignBar_ResourceDesignPanelProvider_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/ResourceDesignPanelProvider.tsx");
        // Deepest Client nesting in the list, four path segments plus the extension:
        // "Client/DesignBar/ResourceHistory/AffectedResourcePanel.tsx" becomes
        // Client_DesignBar_ResourceHistory_AffectedResourcePanel_tsx. Long names like this are the
        // cost of keeping every folder level in the identifier, which is what keeps files of the
        // same name in different folders apart.
        public static readonly ContentPath Client_DesignBar_ResourceHistory_AffectedResourcePanel_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/ResourceHistory/AffectedResourcePanel.tsx");
        public static readonly ContentPath Client_DesignBar_ResourceHistory_CreateCheckpointPanel_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/ResourceHistory/CreateCheckpointPanel.tsx");
        public static readonly ContentPath Client_DesignBar_ResourceHistory_HistoryDesignModel_js = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/ResourceHistory/HistoryDesignModel.js");
        public static readonly ContentPath Client_DesignBar_ResourceHistory_ResourceDiffPanel_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/ResourceHistory/ResourceDiffPanel.tsx");
        public static readonly ContentPath Client_DesignBar_ResourceHistory_ResourceHistoryModel_js = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/ResourceHistory/ResourceHistoryModel.js");
        public static readonly ContentPath Client_DesignBar_ResourceHistory_ResourceHistoryViewTreeBuilder_js = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/ResourceHistory/ResourceHistoryViewTreeBuilder.js");
        public static readonly ContentPath Client_DesignBar_ResourceHistory_ResourceRestorer_js = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/ResourceHistory/ResourceRestorer.js");
        public static readonly ContentPath Client_DesignBar_ResourceHistory_ResourceRevisionsPanel_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/ResourceHistory/ResourceRevisionsPanel.tsx");
        public static readonly ContentPath Client_DesignBar_ResourceHistory_ResourceTimelinePanel_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/ResourceHistory/ResourceTimelinePanel.tsx");
        public static readonly ContentPath Client_DesignBar_ResourceOverflowMenu_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/ResourceOverflowMenu.tsx");
        public static readonly ContentPath Client_DesignBar_SaveButton_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/SaveButton.tsx");
        public static readonly ContentPath Client_DesignBar_SaveResourceButton_tsx = new ContentPath("SharedSource/Web.Core", @"Client/DesignBar/SaveResourceButton.tsx");
        // Client/Desktop holds Combobox.js with a lowercase 'b', while Scripts/Desktop holds
        // ComboBox.js with an uppercase 'B'. The strings keep exactly the case shown, so the two
        // entries differ both by folder and by one letter's case, and their fields are
        // Client_Desktop_Combobox_js and Scripts_Desktop_ComboBox_js.
        public static readonly ContentPath Client_Desktop_ClosePaneService_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/ClosePaneService.js");
        public static readonly ContentPath Client_Desktop_Combobox_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/Combobox.js");
        public static readonly ContentPath Client_Desktop_FilePickerService_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/FilePickerService.js");
        public static readonly ContentPath Client_Desktop_OpenPaneService_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/OpenPaneService.js");
        public static readonly ContentPath Client_Desktop_PaneSet_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/PaneSet.js");
        public static readonly ContentPath Client_Desktop_ResourceTypeInfoManager_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/ResourceTypeInfoManager.js");
        public static readonly ContentPath Client_Desktop_RibbonEvents_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/RibbonEvents.js");
        public static readonly ContentPath Client_Desktop_SearchInput_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/SearchInput.js");
        public static readonly ContentPath Client_Desktop_Spinner_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/Spinner.js");
        // Tables is a folder inside Client/Desktop, giving three segments before the file name;
        // the five Table* entries here share the Client_Desktop_Tables_ prefix, which groups them
        // together once the names are sorted.
        public static readonly ContentPath Client_Desktop_Tables_TableColumns_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/Tables/TableColumns.js");
        public static readonly ContentPath Client_Desktop_Tables_TableDirectives_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/Tables/TableDirectives.js");
        public static readonly ContentPath Client_Desktop_Tables_TableFilters_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/Tables/TableFilters.js");
        public static readonly ContentPath Client_Desktop_Tables_TableSelections_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/Tables/TableSelections.js");
        public static readonly ContentPath Client_Desktop_Tables_TableSorting_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/Tables/TableSorting.js");
        public static readonly ContentPath Client_Desktop_TooltipService_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/TooltipService.js");
        public static readonly ContentPath Client_Desktop_TreeSearchInput_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/TreeSearchInput.js");
        public static readonly ContentPath Client_Desktop_UploadService_js = new ContentPath("SharedSource/Web.Core", @"Client/Desktop/UploadService.js");
        // Back at the Client root after the Desktop folder. In ordinal order "Client_De" sorts
        // before "Client_Di" because 'e' (101) is below 'i' (105), so Client/Desktop/... lands
        // ahead of Client/Dialog.tsx.
        public static readonly ContentPath Client_Dialog_tsx = new ContentPath("SharedSource/Web.Core", @"Client/Dialog.tsx");
        public static readonly ContentPath Client_DimensionTreeUpdater_js = new ContentPath("SharedSource/Web.Core", @"Client/DimensionTreeUpdater.js");
        public static readonly ContentPath Client_DirectiveDecorator_js = new ContentPath("SharedSource/Web.Core", @"Client/DirectiveDecorator.js");
        public static readonly ContentPath Client_Download_js = new ContentPath("SharedSource/Web.Core", @"Client/Download.js");
        // Client/DragDrop is a folder; NativeDragDrop.js further down sits at the Client root, so
        // it takes no DragDrop_ segment and its field is Client_NativeDragDrop_js.
        public static readonly ContentPath Client_DragDrop_DragInfo_js = new ContentPath("SharedSource/Web.Core", @"Client/DragDrop/DragInfo.js");
        public static readonly ContentPath Client_DragDrop_Draggable_js = new ContentPath("SharedSource/Web.Core", @"Client/DragDrop/Draggable.js");
        public static readonly ContentPath Client_DragDrop_IDragDropManager_js = new ContentPath("SharedSource/Web.Core", @"Client/DragDrop/IDragDropManager.js");
        public static readonly ContentPath Client_DynamicImport_js = new ContentPath("SharedSource/Web.Core", @"Client/DynamicImport.js");
        public static readonly ContentPath Client_EnumHelper_js = new ContentPath("SharedSource/Web.Core", @"Client/EnumHelper.js");
        // ErrorBoundary.tsx precedes Error/Error.js because the ordering goes by field name, not
        // by path: comparing Client_ErrorBoundary_tsx with Client_Error_Error_js, 'B' (66) sorts
        // before '_' (95). Sorted by path, '/' (47) would have put the Error folder first.
        public static readonly ContentPath Client_ErrorBoundary_tsx = new ContentPath("SharedSource/Web.Core", @"Client/ErrorBoundary.tsx");
        public static readonly ContentPath Client_ErrorView_tsx = new ContentPath("SharedSource/Web.Core", @"Client/ErrorView.tsx");
        // Folder and file share the name Error, so the name repeats the segment:
        // "Client/Error/Error.js" becomes Client_Error_Error_js. Client/ErrorView.tsx above stays
        // Client_ErrorView_tsx because it sits at the root.
        public static readonly ContentPath Client_Error_Error_js = new ContentPath("SharedSource/Web.Core", @"Client/Error/Error.js");
        public static readonly ContentPath Client_Error_ErrorStyles_js = new ContentPath("SharedSource/Web.Core", @"Client/Error/ErrorStyles.js");
        public static readonly ContentPath Client_Events_js = new ContentPath("SharedSource/Web.Core", @"Client/Events.js");
        public static readonly ContentPath Client_Experimental_tsx = new ContentPath("SharedSource/Web.Core", @"Client/Experimental.tsx");
        public static readonly ContentPath Client_ExportVersion_js = new ContentPath("SharedSource/Web.Core", @"Client/ExportVersion.js");
        public static readonly ContentPath Client_ExpressionFilter_js = new ContentPath("SharedSource/Web.Core", @"Client/ExpressionFilter.js");
        public static readonly ContentPath Client_ExtendedGlobalizationFormat_js = new ContentPath("SharedSource/Web.Core", @"Client/ExtendedGlobalizationFormat.js");
        public static readonly ContentPath Client_FeatureSwitch_js = new ContentPath("SharedSource/Web.Core", @"Client/FeatureSwitch.js");
        public static readonly ContentPath Client_GlobalPermissions_js = new ContentPath("SharedSource/Web.Core", @"Client/GlobalPermissions.js");
        public static readonly ContentPath Client_HelpUrlGenerator_js = new ContentPath("SharedSource/Web.Core", @"Client/HelpUrlGenerator.js");
        public static readonly ContentPath Client_ICultureViewModel_js = new ContentPath("SharedSource/Web.Core", @"Client/ICultureViewModel.js");
        public static readonly ContentPath Client_IDebugModel_js = new ContentPath("SharedSource/Web.Core", @"Client/IDebugModel.js");
        public static readonly ContentPath Client_IDisposable_js = new ContentPath("SharedSource/Web.Core", @"Client/IDisposable.js");
        public static readonly ContentPath Client_IDownloadManager_js = new ContentPath("SharedSource/Web.Core", @"Client/IDownloadManager.js");
        public static readonly ContentPath Client_IExtraDebugOptionsProvider_js = new ContentPath("SharedSource/Web.Core", @"Client/IExtraDebugOptionsProvider.js");
        public static readonly ContentPath Client_IMessagePopupService_js = new ContentPath("SharedSource/Web.Core", @"Client/IMessagePopupService.js");
        public static readonly ContentPath Client_Icon_js = new ContentPath("SharedSource/Web.Core", @"Client/Icon.js");
        public static readonly ContentPath Client_Injectable_js = new ContentPath("SharedSource/Web.Core", @"Client/Injectable.js");
        public static readonly ContentPath Client_InsertionResult_js = new ContentPath("SharedSource/Web.Core", @"Client/InsertionResult.js");
        public static readonly ContentPath Client_JsonParser_js = new ContentPath("SharedSource/Web.Core", @"Client/JsonParser.js");
        public static readonly ContentPath Client_JsonSerializable_js = new ContentPath("SharedSource/Web.Core", @"Client/JsonSerializable.js");
        public static readonly ContentPath Client_KeyboardShortcuts_js = new ContentPath("SharedSource/Web.Core", @"Client/KeyboardShortcuts.js");
        public static readonly ContentPath Client_LicenseUserType_js = new ContentPath("SharedSource/Web.Core", @"Client/LicenseUserType.js");
        public static readonly ContentPath Client_LicensedFeatures_js = new ContentPath("SharedSource/Web.Core", @"Client/LicensedFeatures.js");
        public static readonly ContentPath Client_Localization_js = new ContentPath("SharedSource/Web.Core", @"Client/Localization.js");
        public static readonly ContentPath Client_MemoizeDecorator_js = new ContentPath("SharedSource/Web.Core", @"Client/MemoizeDecorator.js");
        public static readonly ContentPath Client_MenuLevel_js = new ContentPath("SharedSource/Web.Core", @"Client/MenuLevel.js");
        public static readonly ContentPath Client_MessageRole_js = new ContentPath("SharedSource/Web.Core", @"Client/MessageRole.js");
        public static readonly ContentPath Client_MouseButtons_js = new ContentPath("SharedSource/Web.Core", @"Client/MouseButtons.js");
        public static readonly ContentPath Client_MultiSelect_js = new ContentPath("SharedSource/Web.Core", @"Client/MultiSelect.js");
        public static readonly ContentPath Client_Namespace_js = new ContentPath("SharedSource/Web.Core", @"Client/Namespace.js");
        public static readonly ContentPath Client_NativeDragDrop_js = new ContentPath("SharedSource/Web.Core", @"Client/NativeDragDrop.js");
        // NgEvents.js and Events.js above are separate root-level files. Their names differ only
        // by the leading Ng, so the sort places them apart, at Client_Events_js and
        // Client_NgEvents_js.
        public static readonly ContentPath Client_NgEvents_js = new ContentPath("SharedSource/Web.Core", @"Client/NgEvents.js");
        public static readonly ContentPath Client_OrganizationPermissions_js = new ContentPath("SharedSource/Web.Core", @"Client/OrganizationPermissions.js");
        public static readonly ContentPath Client_PaneType_js = new ContentPath("SharedSource/Web.Core", @"Client/PaneType.js");
        public static readonly ContentPath Client_Panes_BasicPaneModel_js = new ContentPath("SharedSource/Web.Core", @"Client/Panes/BasicPaneModel.js");
        public static readonly ContentPath Client_Panes_BasicResourceInfo_js = new ContentPath("SharedSource/Web.Core", @"Client/Panes/BasicResourceInfo.js");
        public static readonly ContentPath Client_Panes_IPortalPanesModel_js = new ContentPath("SharedSource/Web.Core", @"Client/Panes/IPortalPanesModel.js");
        public static readonly ContentPath Client_Panes_PaneCollectionModel_js = new ContentPath("SharedSource/Web.Core", @"Client/Panes/PaneCollectionModel.js");
        public static readonly ContentPath Client_Panes_PaneModel_js = new ContentPath("SharedSource/Web.Core", @"Client/Panes/PaneModel.js");
        public static readonly ContentPath Client_Panes_PaneModelHelpers_js = new ContentPath("SharedSource/Web.Core", @"Client/Panes/PaneModelHelpers.js");
        public static readonly ContentPath Client_Panes_ResourceEvents_js = new ContentPath("SharedSource/Web.Core", @"Client/Panes/ResourceEvents.js");
        public static readonly ContentPath Client_PasteOperation_js = new ContentPath("SharedSource/Web.Core", @"Client/PasteOperation.js");
        // The file repeats its folder's name, so "Client/PopupButton/PopupButton.js" becomes
        // Client_PopupButton_PopupButton_js; it is the only entry in that folder.
        public static readonly ContentPath Client_PopupButton_PopupButton_js = new ContentPath("SharedSource/Web.Core", @"Client/PopupButton/PopupButton.js");
        public static readonly ContentPath Client_Rating_js = new ContentPath("SharedSource/Web.Core", @"Client/Rating.js");
        public static readonly ContentPath Client_ReactDecorators_tsx = new ContentPath("SharedSource/Web.Core", @"Client/ReactDecorators.tsx");
        public static readonly ContentPath Client_ReactHelpers_js = new ContentPath("SharedSource/Web.Core", @"Client/ReactHelpers.js");
        public static readonly ContentPath Client_ReactIcon_tsx = new ContentPath("SharedSource/Web.Core", @"Client/ReactIcon.tsx");
        public static readonly ContentPath Client_ReactResourceView_tsx = new ContentPath("SharedSource/Web.Core", @"Client/ReactResourceView.tsx");
        public static readonly ContentPath Client_ReactStyling_js = new ContentPath("SharedSource/Web.Core", @"Client/ReactStyling.js");
        public static readonly ContentPath Client_ResourceCategory_js = new ContentPath("SharedSource/Web.Core", @"Client/ResourceCategory.js");
        public static readonly ContentPath Client_ResourceControlType_js = new ContentPath("SharedSource/Web.Core", @"Client/ResourceControlType.js");
        public static readonly ContentPath Client_ResourceDesignPermissions_js = new ContentPath("SharedSource/Web.Core", @"Client/ResourceDesignPermissions.js");
        // Root-level ResourceEvents.js. Its namesake under Client/Panes was listed earlier and
        // keeps its own field.
        public static readonly ContentPath Client_ResourceEvents_js = new ContentPath("SharedSource/Web.Core", @"Client/ResourceEvents.js");
        public static readonly ContentPath Client_ResourceNameValidation_js = new ContentPath("SharedSource/Web.Core", @"Client/ResourceNameValidation.js");
        public static readonly ContentPath Client_ResourceSelectionDisplayTargets_js = new ContentPath("SharedSource/Web.Core", @"Client/ResourceSelectionDisplayTargets.js");
        public static readonly ContentPath Client_ResourceTypeInfos_js = new ContentPath("SharedSource/Web.Core", @"Client/ResourceTypeInfos.js");
        public static readonly ContentPath Client_ResourceTypePermissions_js = new ContentPath("SharedSource/Web.Core", @"Client/ResourceTypePermissions.js");
        // Client/Ribbon folder. Ribbon files also exist as Scripts/Desktop/Ribbon/... and as
        // Scripts/Ribbon.js at the Scripts root, three different places that the prefixes
        // Client_Ribbon_, Scripts_Desktop_Ribbon_ and Scripts_Ribbon_ keep apart.
        public static readonly ContentPath Client_Ribbon_RibbonItemService_js = new ContentPath("SharedSource/Web.Core", @"Client/Ribbon/RibbonItemService.js");
        public static readonly ContentPath Client_Ribbon_RibbonItemTypes_js = new ContentPath("SharedSource/Web.Core", @"Client/Ribbon/RibbonItemTypes.js");
        public static readonly ContentPath Client_Ribbon_RibbonViewModel_js = new ContentPath("SharedSource/Web.Core", @"Client/Ribbon/RibbonViewModel.js");
        public static readonly ContentPath Client_RichTooltips_tsx = new ContentPath("SharedSource/Web.Core", @"Client/RichTooltips.tsx");
        public static readonly ContentPath Client_SaveType_js = new ContentPath("SharedSource/Web.Core", @"Client/SaveType.js");
        public static readonly ContentPath Client_ScrollTo_js = new ContentPath("SharedSource/Web.Core", @"Client/ScrollTo.js");
        public static readonly ContentPath Client_Scrollbar_js = new ContentPath("SharedSource/Web.Core", @"Client/Scrollbar.js");
        public static readonly ContentPath Client_SelectionHelper_js = new ContentPath("SharedSource/Web.Core", @"Client/SelectionHelper.js");
        public static readonly ContentPath Client_SemanticLayerTypeUtils_js = new ContentPath("SharedSource/Web.Core", @"Client/SemanticLayerTypeUtils.js");
        public static readonly ContentPath Client_ServerLog_js = new ContentPath("SharedSource/Web.Core", @"Client/ServerLog.js");
        public static readonly ContentPath Client_SettingsGroup_js = new ContentPath("SharedSource/Web.Core", @"Client/SettingsGroup.js");
        public static readonly ContentPath Client_Status_js = new ContentPath("SharedSource/Web.Core", @"Client/Status.js");
        public static readonly ContentPath Client_Storage_js = new ContentPath("SharedSource/Web.Core", @"Client/Storage.js");
        public static readonly ContentPath Client_StorageEngine_js = new ContentPath("SharedSource/Web.Core", @"Client/StorageEngine.js");
        public static readonly ContentPath Client_StorageExtensions_js = new ContentPath("SharedSource/Web.Core", @"Client/StorageExtensions.js");
        // Client/Summaries holds the TSX summary views and OpenSummaryService.js. A separate
        // Scripts/Desktop/Summaries folder appears further down, with the
        // Scripts_Desktop_Summaries_ prefix.
        public static readonly ContentPath Client_Summaries_Conflicts_tsx = new ContentPath("SharedSource/Web.Core", @"Client/Summaries/Conflicts.tsx");
        public static readonly ContentPath Client_Summaries_OpenSummaryService_js = new ContentPath("SharedSource/Web.Core", @"Client/Summaries/OpenSummaryService.js");
        public static readonly ContentPath Client_Summaries_SummaryNodes_tsx = new ContentPath("SharedSource/Web.Core", @"Client/Summaries/SummaryNodes.tsx");
        public static readonly ContentPath Client_SwitchInput_js = new ContentPath("SharedSource/Web.Core", @"Client/SwitchInput.js");
        // Client/Tabs folder. VerticalTabs.js, listed later at the Client root, is not inside it
        // and has no Tabs_ segment.
        public static readonly ContentPath Client_Tabs_Tab_js = new ContentPath("SharedSource/Web.Core", @"Client/Tabs/Tab.js");
        public static readonly ContentPath Client_Tabs_TabControl_js = new ContentPath("SharedSource/Web.Core", @"Client/Tabs/TabControl.js");
        public static readonly ContentPath Client_Tabs_TabStripButton_tsx = new ContentPath("SharedSource/Web.Core", @"Client/Tabs/TabStripButton.tsx");
        public static readonly ContentPath Client_TenantPermissions_js = new ContentPath("SharedSource/Web.Core", @"Client/TenantPermissions.js");
        public static readonly ContentPath Client_Text_js = new ContentPath("SharedSource/Web.Core", @"Client/Text.js");
        public static readonly ContentPath Client_Time_js = new ContentPath("SharedSource/Web.Core", @"Client/Time.js");
        public static readonly ContentPath Client_Tooltip_tsx = new ContentPath("SharedSource/Web.Core", @"Client/Tooltip.tsx");
        public static readonly ContentPath Client_TreeHelper_js = new ContentPath("SharedSource/Web.Core", @"Client/TreeHelper.js");
        public static readonly ContentPath Client_TreeViewNodePopulationResult_js = new ContentPath("SharedSource/Web.Core", @"Client/TreeViewNodePopulationResult.js");
        public static readonly ContentPath Client_UserVariables_js = new ContentPath("SharedSource/Web.Core", @"Client/UserVariables.js");
        public static readonly ContentPath Client_Uuid_js = new ContentPath("SharedSource/Web.Core", @"Client/Uuid.js");
        public static readonly ContentPath Client_VerticalTabs_js = new ContentPath("SharedSource/Web.Core", @"Client/VerticalTabs.js");
        // Client/Visualization/Utils.js and Scripts/Visualization/Utils.js are two files with the
        // same folder and file name under different roots. Only the Client_ or Scripts_ prefix
        // separates their fields.
        public static readonly ContentPath Client_Visualization_Utils_js = new ContentPath("SharedSource/Web.Core", @"Client/Visualization/Utils.js");
        public static readonly ContentPath Client_WarehouseServerType_js = new ContentPath("SharedSource/Web.Core", @"Client/WarehouseServerType.js");
        // Field names keep the file's lowercase first letter instead of capitalising it, giving
        // Client_getContentUrl_js. In ordinal order lowercase letters (97 and up) come after both
        // uppercase letters and '_', so the lowercase files close the Client section.
        public static readonly ContentPath Client_getContentUrl_js = new ContentPath("SharedSource/Web.Core", @"Client/getContentUrl.js");
        public static readonly ContentPath Client_global_js = new ContentPath("SharedSource/Web.Core", @"Client/global.js");
        public static readonly ContentPath Client_memoize_js = new ContentPath("SharedSource/Web.Core", @"Client/memoize.js");
        // The only entry under Controls, and one of two PNG files in the list;
        // "Controls/TreeViews/Images/search.png" becomes Controls_TreeViews_Images_search_png,
        // with the png extension turned into the _png suffix like any other.
        public static readonly ContentPath Controls_TreeViews_Images_search_png = new ContentPath("SharedSource/Web.Core", @"Controls/TreeViews/Images/search.png");
        // Image entries start here, all under the Images root. The .svg and .png extensions become
        // _svg and _png suffixes, so a PNG and an SVG with the same base name would still get
        // different fields.
        public static readonly ContentPath Images_Connect_svg = new ContentPath("SharedSource/Web.Core", @"Images/Connect.svg");
        public static readonly ContentPath Images_DefaultResourceIcon_svg = new ContentPath("SharedSource/Web.Core", @"Images/DefaultResourceIcon.svg");
        public static readonly ContentPath Images_Delete_svg = new ContentPath("SharedSource/Web.Core", @"Images/Delete.svg");
        // Hyphens also become underscores: "Images/Funnel-gray.svg" becomes
        // Images_Funnel_gray_svg. Since '/', '.' and '-' all map to '_', two paths that differ
        // only in those characters, such as Funnel-gray.svg and Funnel.gray.svg in the same
        // folder, would yield the same field name, and the compiler rejects the duplicate member;
        // one of them would need a hand-chosen name.
        public static readonly ContentPath Images_Funnel_gray_svg = new ContentPath("SharedSource/Web.Core", @"Images/Funnel-gray.svg");
        public static readonly ContentPath Images_Information_svg = new ContentPath("SharedSource/Web.Core", @"Images/Information.svg");
        public static readonly ContentPath Images_Refresh_svg = new ContentPath("SharedSource/Web.Core", @"Images/Refresh.svg");
        public static readonly ContentPath Images_Settings_png = new ContentPath("SharedSource/Web.Core", @"Images/Settings.png");
        // Images/Sprited is a subfolder. Its error-exclamation-mark.svg has a namesake at
        // Images/error-exclamation-mark.svg below, and the Sprited_ segment separates
        // Images_Sprited_error_exclamation_mark_svg from Images_error_exclamation_mark_svg.
        public static readonly ContentPath Images_Sprited_error_exclamation_mark_svg = new ContentPath("SharedSource/Web.Core", @"Images/Sprited/error-exclamation-mark.svg");
        public static readonly ContentPath Images_Sprited_error_svg = new ContentPath("SharedSource/Web.Core", @"Images/Sprited/error.svg");
        public static readonly ContentPath Images_Sprited_folder_light_svg = new ContentPath("SharedSource/Web.Core", @"Images/Sprited/folder-light.svg");
        public static readonly ContentPath Images_Sprited_folder_new_svg = new ContentPath("SharedSource/Web.Core", @"Images/Sprited/folder-new.svg");
        public static readonly ContentPath Images_Sprited_folder_svg = new ContentPath("SharedSource/Web.Core", @"Images/Sprited/folder.svg");
        public static readonly ContentPath Images_Sprited_triangle_down_svg = new ContentPath("SharedSource/Web.Core", @"Images/Sprited/triangle-down.svg");
        public static readonly ContentPath Images_Sprited_triangle_up_svg = new ContentPath("SharedSource/Web.Core", @"Images/Sprited/triangle-up.svg");
        public static readonly ContentPath Images_Upgrade_svg = new ContentPath("SharedSource/Web.Core", @"Images/Upgrade.svg");
        public static readonly ContentPath Images_Upload_svg = new ContentPath("SharedSource/Web.Core", @"Images/Upload.svg");
        // Lowercase image names follow the uppercase ones for the same ordinal reason as the
        // Client section: arrow-back.svg becomes Images_arrow_back_svg and sorts after
        // Images_Upload_svg.
        public static readonly ContentPath Images_arrow_back_svg = new ContentPath("SharedSource/Web.Core", @"Images/arrow-back.svg");
        public static readonly ContentPath Images_error_exclamation_mark_svg = new ContentPath("SharedSource/Web.Core", @"Images/error-exclamation-mark.svg");
        public static readonly ContentPath Images_help_svg = new ContentPath("SharedSource/Web.Core", @"Images/help.svg");
        public static readonly ContentPath Images_information_character_svg = new ContentPath("SharedSource/Web.Core", @"Images/information-character.svg");
        public static readonly ContentPath Images_menu_svg = new ContentPath("SharedSource/Web.Core", @"Images/menu.svg");
        public static readonly ContentPath Images_moreoptions_svg = new ContentPath("SharedSource/Web.Core", @"Images/moreoptions.svg");
        public static readonly ContentPath Images_next_svg = new ContentPath("SharedSource/Web.Core", @"Images/next.svg");
        // sprite.svg at the Images root is a file, not the Sprited folder; its field
        // Images_sprite_svg differs from the Images_Sprited_ entries in letter case and in having
        // no further segment.
        public static readonly ContentPath Images_sprite_svg = new ContentPath("SharedSource/Web.Core", @"Images/sprite.svg");
        public static readonly ContentPath Images_warning_exclamation_mark_svg = new ContentPath("SharedSource/Web.Core", @"Images/warning-exclamation-mark.svg");
        public static readonly ContentPath Images_warning_svg = new ContentPath("SharedSource/Web.Core", @"Images/warning.svg");
        // Scripts entries start here; they use the same root literal as the Client entries, and
        // only the relative path starts with Scripts/ instead of Client/.
        public static readonly ContentPath Scripts_ActionItem_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ActionItem.js");
        public static readonly ContentPath Scripts_AnimTransclude_js = new ContentPath("SharedSource/Web.Core", @"Scripts/AnimTransclude.js");
        public static readonly ContentPath Scripts_Class_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Class.js");
        public static readonly ContentPath Scripts_ClickOutside_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ClickOutside.js");
        public static readonly ContentPath Scripts_ColorThemeItem_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ColorThemeItem.js");
        public static readonly ContentPath Scripts_Command_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Command.js");
        public static readonly ContentPath Scripts_CommandManager_js = new ContentPath("SharedSource/Web.Core", @"Scripts/CommandManager.js");
        // Scripts/Desktop folder. Its entries get the Scripts_Desktop_ prefix, which also keeps
        // them apart from the Client/Desktop entries listed earlier under Client_Desktop_.
        public static readonly ContentPath Scripts_Desktop_AngularBootstrap_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/AngularBootstrap.js");
        public static readonly ContentPath Scripts_Desktop_AngularFunctionQueue_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/AngularFunctionQueue.js");
        public static readonly ContentPath Scripts_Desktop_AngularScheduler_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/AngularScheduler.js");
        public static readonly ContentPath Scripts_Desktop_AttributeBinder_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/AttributeBinder.js");
        public static readonly ContentPath Scripts_Desktop_Autosize_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Autosize.js");
        public static readonly ContentPath Scripts_Desktop_CaptionedTileMenu_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/CaptionedTileMenu.js");
        public static readonly ContentPath Scripts_Desktop_ChangeManager_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/ChangeManager.js");
        public static readonly ContentPath Scripts_Desktop_ComboBox_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/ComboBox.js");
        public static readonly ContentPath Scripts_Desktop_ComboMenu_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/ComboMenu.js");
        // ContextMenu.js sits directly in Scripts/Desktop here and also in Scripts/Desktop/Menus
        // further down. The Menus_ segment separates Scripts_Desktop_ContextMenu_js from
        // Scripts_Desktop_Menus_ContextMenu_js.
        public static readonly ContentPath Scripts_Desktop_ContextMenu_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/ContextMenu.js");
        public static readonly ContentPath Scripts_Desktop_DesktopRequestMonitor_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/DesktopRequestMonitor.js");
        // Scripts/Desktop/Directives folder, the largest group in the list. Each name carries the
        // full Scripts_Desktop_Directives_ prefix before the file name.
        public static readonly ContentPath Scripts_Desktop_Directives_AnalysisServicesConnectionSettings_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/AnalysisServicesConnectionSettings.js");
        public static readonly ContentPath Scripts_Desktop_Directives_AnalysisServicesOptions_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/AnalysisServicesOptions.js");
        public static readonly ContentPath Scripts_Desktop_Directives_AnchorClick_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/AnchorClick.js");
        public static readonly ContentPath Scripts_Desktop_Directives_AutoExpandTextArea_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/AutoExpandTextArea.js");
        // A BalloonTip.js exists both here and at Client/BalloonTip.js; only the folder prefix
        // separates Scripts_Desktop_Directives_BalloonTip_js from Client_BalloonTip_js.
        public static readonly ContentPath Scripts_Desktop_Directives_BalloonTip_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/BalloonTip.js");
        public static readonly ContentPath Scripts_Desktop_Directives_BoundDrag_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/BoundDrag.js");
        public static readonly ContentPath Scripts_Desktop_Directives_ChildrenPerPage_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/ChildrenPerPage.js");
        public static readonly ContentPath Scripts_Desktop_Directives_Circle_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Circle.js");
        public static readonly ContentPath Scripts_Desktop_Directives_Collapsible_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Collapsible.js");
        public static readonly ContentPath Scripts_Desktop_Directives_ColorChooser_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/ColorChooser.js");
        // This ColorPicker.js and Client/ColorPicker.tsx differ in folder and extension, so their
        // fields (Scripts_Desktop_Directives_ColorPicker_js and Client_ColorPicker_tsx) differ in
        // both prefix and suffix. Scripts/Desktop/jquery.colorPicker.js is a third, separate
        // entry.
        public static readonly ContentPath Scripts_Desktop_Directives_ColorPicker_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/ColorPicker.js");
        public static readonly ContentPath Scripts_Desktop_Directives_CustomValidation_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/CustomValidation.js");
        public static readonly ContentPath Scripts_Desktop_Directives_DataOrderComparer_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/DataOrderComparer.js");
        public static readonly ContentPath Scripts_Desktop_Directives_DateTimePicker_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/DateTimePicker.js");
        public static readonly ContentPath Scripts_Desktop_Directives_Drag_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Drag.js");
        public static readonly ContentPath Scripts_Desktop_Directives_DragAndDrop_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/DragAndDrop.js");
        public static readonly ContentPath Scripts_Desktop_Directives_Droppable_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Droppable.js");
        public static readonly ContentPath Scripts_Desktop_Directives_ErrorMessage_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/ErrorMessage.js");
        public static readonly ContentPath Scripts_Desktop_Directives_Focus_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Focus.js");
        public static readonly ContentPath Scripts_Desktop_Directives_HasFocus_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/HasFocus.js");
        public static readonly ContentPath Scripts_Desktop_Directives_IconButton_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/IconButton.js");
        public static readonly ContentPath Scripts_Desktop_Directives_IntegerDirective_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/IntegerDirective.js");
        public static readonly ContentPath Scripts_Desktop_Directives_JsonModel_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/JsonModel.js");
        public static readonly ContentPath Scripts_Desktop_Directives_Line_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Line.js");
        public static readonly ContentPath Scripts_Desktop_Directives_MouseWheel_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/MouseWheel.js");
        // Ng is a folder inside Directives, so these names take five segments, for example
        // Scripts_Desktop_Directives_Ng_NgContextmenu_js; the Ng in the file name is kept as well.
        public static readonly ContentPath Scripts_Desktop_Directives_Ng_NgContextmenu_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Ng/NgContextmenu.js");
        public static readonly ContentPath Scripts_Desktop_Directives_Ng_NgTagsInput_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Ng/NgTagsInput.js");
        public static readonly ContentPath Scripts_Desktop_Directives_OnChange_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/OnChange.js");
        public static readonly ContentPath Scripts_Desktop_Directives_OnDirty_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/OnDirty.js");
        public static readonly ContentPath Scripts_Desktop_Directives_PopupDialog_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/PopupDialog.js");
        public static readonly ContentPath Scripts_Desktop_Directives_PopupDialogEvents_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/PopupDialogEvents.js");
        public static readonly ContentPath Scripts_Desktop_Directives_PreventFocus_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/PreventFocus.js");
        public static readonly ContentPath Scripts_Desktop_Directives_PristineOnSave_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/PristineOnSave.js");
        public static readonly ContentPath Scripts_Desktop_Directives_ResizableHeaders_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/ResizableHeaders.js");
        // Same file name as Client/ResourceNameValidation.js listed earlier; the
        // Scripts_Desktop_Directives_ prefix keeps this entry separate.
        public static readonly ContentPath Scripts_Desktop_Directives_ResourceNameValidation_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/ResourceNameValidation.js");
        public static readonly ContentPath Scripts_Desktop_Directives_RxBalloonTip_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/RxBalloonTip.js");
        public static readonly ContentPath Scripts_Desktop_Directives_ScrollIf_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/ScrollIf.js");
        public static readonly ContentPath Scripts_Desktop_Directives_SelectOnFocus_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/SelectOnFocus.js");
        public static readonly ContentPath Scripts_Desktop_Directives_Shortcuts_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Shortcuts.js");
        public static readonly ContentPath Scripts_Desktop_Directives_ShowValidationDirective_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/ShowValidationDirective.js");
        public static readonly ContentPath Scripts_Desktop_Directives_Slider_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Slider.js");
        // Spin.js here and SpinElement.js below are directives; Scripts/spin.min.js at the Scripts
        // root is a different file with lowercase spin and the extra min segment, so its field is
        // Scripts_spin_min_js.
        public static readonly ContentPath Scripts_Desktop_Directives_Spin_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Spin.js");
        public static readonly ContentPath Scripts_Desktop_Directives_SpinElement_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/SpinElement.js");
        public static readonly ContentPath Scripts_Desktop_Directives_TrackFocus_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/TrackFocus.js");
        public static readonly ContentPath Scripts_Desktop_Directives_Tree_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Tree.js");
        public static readonly ContentPath Scripts_Desktop_Directives_UnsavedDirective_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/UnsavedDirective.js");
        public static readonly ContentPath Scripts_Desktop_Directives_Visible_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/Visible.js");
        // Lowercase first letter, so this entry comes last in the Directives group: at the first
        // differing character 'a' (97) sorts after every uppercase letter and after '_'.
        public static readonly ContentPath Scripts_Desktop_Directives_addLineBreaksFilter_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Directives/addLineBreaksFilter.js");
        // Back to files directly in Scripts/Desktop after the Directives folder. In ordinal order
        // the Directives_ segment ('D') comes before MarkupParser ('M').
        public static readonly ContentPath Scripts_Desktop_MarkupParser_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/MarkupParser.js");
        // Menu.js directly in Scripts/Desktop and Menus/Menu.js one level down are two files; the
        // Menus_ segment makes the second name Scripts_Desktop_Menus_Menu_js.
        public static readonly ContentPath Scripts_Desktop_Menu_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Menu.js");
        public static readonly ContentPath Scripts_Desktop_Menus_ContextMenu_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Menus/ContextMenu.js");
        public static readonly ContentPath Scripts_Desktop_Menus_Menu_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Menus/Menu.js");
        public static readonly ContentPath Scripts_Desktop_Menus_PopupMenu_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Menus/PopupMenu.js");
        public static readonly ContentPath Scripts_Desktop_Menus_PopupMenuService_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Menus/PopupMenuService.js");
        public static readonly ContentPath Scripts_Desktop_MutationObserver_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/MutationObserver.js");
        public static readonly ContentPath Scripts_Desktop_NavigationPaneBridge_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/NavigationPaneBridge.js");
        public static readonly ContentPath Scripts_Desktop_NgDisabled_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/NgDisabled.js");
        public static readonly ContentPath Scripts_Desktop_OverflowYAuto_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/OverflowYAuto.js");
        public static readonly ContentPath Scripts_Desktop_PaneInfoProvider_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/PaneInfoProvider.js");
        public static readonly ContentPath Scripts_Desktop_PaneManager_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/PaneManager.js");
        public static readonly ContentPath Scripts_Desktop_PortalErrorReporter_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/PortalErrorReporter.js");
        // The ResourceContextOptionProviders folder name becomes one long segment; these three
        // entries share the Scripts_Desktop_ResourceContextOptionProviders_ prefix.
        public static readonly ContentPath Scripts_Desktop_ResourceContextOptionProviders_NewFolderResourceContextOptionProvider_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/ResourceContextOptionProviders/NewFolderResourceContextOptionProvider.js");
        public static readonly ContentPath Scripts_Desktop_ResourceContextOptionProviders_ResourceContextOptionProvider_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/ResourceContextOptionProviders/ResourceContextOptionProvider.js");
        public static readonly ContentPath Scripts_Desktop_ResourceContextOptionProviders_ResourceContextOptionProviderIndex_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/ResourceContextOptionProviders/ResourceContextOptionProviderIndex.js");
        // Scripts/Desktop/Ribbon folder, distinct from Client/Ribbon and from the Ribbon-named
        // files at the Scripts root.
        public static readonly ContentPath Scripts_Desktop_Ribbon_IOptionProviderFactory_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Ribbon/IOptionProviderFactory.js");
        public static readonly ContentPath Scripts_Desktop_Ribbon_MarkerTypePreview_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Ribbon/MarkerTypePreview.js");
        public static readonly ContentPath Scripts_Desktop_Ribbon_PaneRibbonService_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Ribbon/PaneRibbonService.js");
        public static readonly ContentPath Scripts_Desktop_Ribbon_RibbonDropDown_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Ribbon/RibbonDropDown.js");
        public static readonly ContentPath Scripts_Desktop_Ribbon_RibbonImageDirective_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Ribbon/RibbonImageDirective.js");
        public static readonly ContentPath Scripts_Desktop_Ribbon_RibbonItemSize_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Ribbon/RibbonItemSize.js");
        public static readonly ContentPath Scripts_Desktop_Ribbon_RibbonMenuDirective_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Ribbon/RibbonMenuDirective.js");
        public static readonly ContentPath Scripts_Desktop_Ribbon_RibbonModel_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Ribbon/RibbonModel.js");
        public static readonly ContentPath Scripts_Desktop_Ribbon_RibbonOptionProvider_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Ribbon/RibbonOptionProvider.js");
        public static readonly ContentPath Scripts_Desktop_Ribbon_RibbonPaneManager_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Ribbon/RibbonPaneManager.js");
        public static readonly ContentPath Scripts_Desktop_Ribbon_RibbonService_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Ribbon/RibbonService.js");
        public static readonly ContentPath Scripts_Desktop_Ribbon_TileMenuDirective_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Ribbon/TileMenuDirective.js");
        public static readonly ContentPath Scripts_Desktop_SaveHandler_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/SaveHandler.js");
        // Scripts/Desktop/Summaries, separate from Client/Summaries; names get the
        // Scripts_Desktop_Summaries_ prefix.
        public static readonly ContentPath Scripts_Desktop_Summaries_SummaryIncludeDirective_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Summaries/SummaryIncludeDirective.js");
        public static readonly ContentPath Scripts_Desktop_Summaries_SummaryInheritStatusFrom_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Summaries/SummaryInheritStatusFrom.js");
        public static readonly ContentPath Scripts_Desktop_Summaries_SummaryNodeChildRequiresSeparateLineFilter_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Summaries/SummaryNodeChildRequiresSeparateLineFilter.js");
        public static readonly ContentPath Scripts_Desktop_Summaries_SummaryTemplateFilter_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Summaries/SummaryTemplateFilter.js");
        public static readonly ContentPath Scripts_Desktop_Summaries_SummaryTemplateProvider_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Summaries/SummaryTemplateProvider.js");
        public static readonly ContentPath Scripts_Desktop_Throttle_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/Throttle.js");
        // ViewTable.js repeats its folder's name, giving Scripts_Desktop_ViewTable_ViewTable_js
        // alongside HasStaticColumns and ViewTableColumn in the same folder.
        public static readonly ContentPath Scripts_Desktop_ViewTable_HasStaticColumns_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/ViewTable/HasStaticColumns.js");
        public static readonly ContentPath Scripts_Desktop_ViewTable_ViewTable_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/ViewTable/ViewTable.js");
        public static readonly ContentPath Scripts_Desktop_ViewTable_ViewTableColumn_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/ViewTable/ViewTableColumn.js");
        public static readonly ContentPath Scripts_Desktop_WeakMap_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/WeakMap.js");
        // Lowercase Scripts/Desktop files follow the uppercase ones. Hyphens become underscores
        // here too: angular-date-picker-polyfill.js becomes
        // Scripts_Desktop_angular_date_picker_polyfill_js.
        public static readonly ContentPath Scripts_Desktop_angular_date_picker_polyfill_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/angular-date-picker-polyfill.js");
        public static readonly ContentPath Scripts_Desktop_angular_messages_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/angular-messages.js");
        public static readonly ContentPath Scripts_Desktop_date_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/date.js");
        public static readonly ContentPath Scripts_Desktop_dateHelper_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/dateHelper.js");
        // Each inner dot also becomes an underscore: "jquery.colorPicker.js" becomes
        // Scripts_Desktop_jquery_colorPicker_js, and the case inside the file name is kept.
        public static readonly ContentPath Scripts_Desktop_jquery_colorPicker_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/jquery.colorPicker.js");
        public static readonly ContentPath Scripts_Desktop_jquery_scrollTo_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/jquery.scrollTo.js");
        public static readonly ContentPath Scripts_Desktop_jquery_signalR_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/jquery.signalR.js");
        public static readonly ContentPath Scripts_Desktop_jquery_tokeninput_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/jquery.tokeninput.js");
        public static readonly ContentPath Scripts_Desktop_keyboard_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/keyboard.js");
        public static readonly ContentPath Scripts_Desktop_keyboardNavigation_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/keyboardNavigation.js");
        public static readonly ContentPath Scripts_Desktop_rxExtensions_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/rxExtensions.js");
        public static readonly ContentPath Scripts_Desktop_sortable_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Desktop/sortable.js");
        // Files directly in the Scripts root resume here, after the whole Scripts/Desktop folder.
        public static readonly ContentPath Scripts_DropDown_js = new ContentPath("SharedSource/Web.Core", @"Scripts/DropDown.js");
        public static readonly ContentPath Scripts_Enum_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Enum.js");
        // Only entry under Scripts/External: "Scripts/External/SystemLite.js" becomes
        // Scripts_External_SystemLite_js.
        public static readonly ContentPath Scripts_External_SystemLite_js = new ContentPath("SharedSource/Web.Core", @"Scripts/External/SystemLite.js");
        public static readonly ContentPath Scripts_Fullscreen_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Fullscreen.js");
        public static readonly ContentPath Scripts_FunctionQueue_js = new ContentPath("SharedSource/Web.Core", @"Scripts/FunctionQueue.js");
        public static readonly ContentPath Scripts_Globalization_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Globalization.js");
        public static readonly ContentPath Scripts_HandledOn_js = new ContentPath("SharedSource/Web.Core", @"Scripts/HandledOn.js");
        public static readonly ContentPath Scripts_IDragListener_js = new ContentPath("SharedSource/Web.Core", @"Scripts/IDragListener.js");
        public static readonly ContentPath Scripts_IErrorReporter_js = new ContentPath("SharedSource/Web.Core", @"Scripts/IErrorReporter.js");
        public static readonly ContentPath Scripts_IServerConnection_js = new ContentPath("SharedSource/Web.Core", @"Scripts/IServerConnection.js");
        public static readonly ContentPath Scripts_IThemeManager_js = new ContentPath("SharedSource/Web.Core", @"Scripts/IThemeManager.js");
        public static readonly ContentPath Scripts_InjectionSetup_js = new ContentPath("SharedSource/Web.Core", @"Scripts/InjectionSetup.js");
        public static readonly ContentPath Scripts_ItemRow_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ItemRow.js");
        public static readonly ContentPath Scripts_ItemSize_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ItemSize.js");
        public static readonly ContentPath Scripts_LinkItem_js = new ContentPath("SharedSource/Web.Core", @"Scripts/LinkItem.js");
        public static readonly ContentPath Scripts_LoadingOverlay_js = new ContentPath("SharedSource/Web.Core", @"Scripts/LoadingOverlay.js");
        public static readonly ContentPath Scripts_Modernizr_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Modernizr.js");
        public static readonly ContentPath Scripts_OptionProvider_js = new ContentPath("SharedSource/Web.Core", @"Scripts/OptionProvider.js");
        public static readonly ContentPath Scripts_Popup_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Popup.js");
        public static readonly ContentPath Scripts_PostDigest_js = new ContentPath("SharedSource/Web.Core", @"Scripts/PostDigest.js");
        public static readonly ContentPath Scripts_PromiseHelper_js = new ContentPath("SharedSource/Web.Core", @"Scripts/PromiseHelper.js");
        public static readonly ContentPath Scripts_ReactControl_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ReactControl.js");
        public static readonly ContentPath Scripts_RequestMonitor_js = new ContentPath("SharedSource/Web.Core", @"Scripts/RequestMonitor.js");
        public static readonly ContentPath Scripts_ResourceSpecifier_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ResourceSpecifier.js");
        public static readonly ContentPath Scripts_ResourceTypes_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ResourceTypes.js");
        // Ribbon.js, RibbonButton.js, RibbonItem.js and RibbonItemCollection.js sit at the Scripts
        // root, so their fields begin with Scripts_Ribbon and carry no Desktop_ or Client_
        // segment.
        public static readonly ContentPath Scripts_Ribbon_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Ribbon.js");
        public static readonly ContentPath Scripts_RibbonButton_js = new ContentPath("SharedSource/Web.Core", @"Scripts/RibbonButton.js");
        public static readonly ContentPath Scripts_RibbonItem_js = new ContentPath("SharedSource/Web.Core", @"Scripts/RibbonItem.js");
        public static readonly ContentPath Scripts_RibbonItemCollection_js = new ContentPath("SharedSource/Web.Core", @"Scripts/RibbonItemCollection.js");
        public static readonly ContentPath Scripts_ScrollParent_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ScrollParent.js");
        public static readonly ContentPath Scripts_SearchBox_js = new ContentPath("SharedSource/Web.Core", @"Scripts/SearchBox.js");
        public static readonly ContentPath Scripts_ServerCommandExecutor_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ServerCommandExecutor.js");
        public static readonly ContentPath Scripts_Service_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Service.js");
        public static readonly ContentPath Scripts_SpinEdit_js = new ContentPath("SharedSource/Web.Core", @"Scripts/SpinEdit.js");
        public static readonly ContentPath Scripts_SplitButton_js = new ContentPath("SharedSource/Web.Core", @"Scripts/SplitButton.js");
        public static readonly ContentPath Scripts_StringFormat_js = new ContentPath("SharedSource/Web.Core", @"Scripts/StringFormat.js");
        public static readonly ContentPath Scripts_TemplateBuilder_js = new ContentPath("SharedSource/Web.Core", @"Scripts/TemplateBuilder.js");
        public static readonly ContentPath Scripts_TemplateCache_js = new ContentPath("SharedSource/Web.Core", @"Scripts/TemplateCache.js");
        public static readonly ContentPath Scripts_TemplateFetcher_js = new ContentPath("SharedSource/Web.Core", @"Scripts/TemplateFetcher.js");
        public static readonly ContentPath Scripts_TemplateStore_js = new ContentPath("SharedSource/Web.Core", @"Scripts/TemplateStore.js");
        public static readonly ContentPath Scripts_TileMenu_js = new ContentPath("SharedSource/Web.Core", @"Scripts/TileMenu.js");
        public static readonly ContentPath Scripts_ToggleRibbonButton_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ToggleRibbonButton.js");
        public static readonly ContentPath Scripts_Tooltips_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Tooltips.js");
        public static readonly ContentPath Scripts_TreeList_js = new ContentPath("SharedSource/Web.Core", @"Scripts/TreeList.js");
        public static readonly ContentPath Scripts_UnsupportedResourceView_js = new ContentPath("SharedSource/Web.Core", @"Scripts/UnsupportedResourceView.js");
        public static readonly ContentPath Scripts_View_js = new ContentPath("SharedSource/Web.Core", @"Scripts/View.js");
        public static readonly ContentPath Scripts_ViewIndex_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ViewIndex.js");
        public static readonly ContentPath Scripts_ViewStateSpecifier_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ViewStateSpecifier.js");
        // Scripts/Visualization folder, where the Client/Visualization namesake Utils.js appears
        // again under a different root.
        public static readonly ContentPath Scripts_Visualization_Geometry_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Visualization/Geometry.js");
        public static readonly ContentPath Scripts_Visualization_ScreenGeometry_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Visualization/ScreenGeometry.js");
        public static readonly ContentPath Scripts_Visualization_Svg_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Visualization/Svg.js");
        public static readonly ContentPath Scripts_Visualization_Utils_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Visualization/Utils.js");
        public static readonly ContentPath Scripts_Visualization_WordCloudPositioner_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Visualization/WordCloudPositioner.js");
        // Dotted file names keep every segment: "d3.extensions.js" becomes
        // Scripts_Visualization_d3_extensions_js and "d3.layout.cloud.js" becomes
        // Scripts_Visualization_d3_layout_cloud_js.
        public static readonly ContentPath Scripts_Visualization_d3_extensions_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Visualization/d3.extensions.js");
        public static readonly ContentPath Scripts_Visualization_d3_layout_cloud_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Visualization/d3.layout.cloud.js");
        public static readonly ContentPath Scripts_Visualization_d3_v2_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Visualization/d3.v2.js");
        public static readonly ContentPath Scripts_Visualization_d3ScaleFactory_js = new ContentPath("SharedSource/Web.Core", @"Scripts/Visualization/d3ScaleFactory.js");
        // PelvazoInclude.js and PelvazoModule.js sit at the Scripts root like the other root
        // files; their names follow the same mapping as the rest.
        public static readonly ContentPath Scripts_PelvazoInclude_js = new ContentPath("SharedSource/Web.Core", @"Scripts/PelvazoInclude.js");
        public static readonly ContentPath Scripts_PelvazoModule_js = new ContentPath("SharedSource/Web.Core", @"Scripts/PelvazoModule.js");
        // Lowercase root script names start here; by the same ordinal rule they follow the
        // uppercase root names.
        public static readonly ContentPath Scripts_accordion_js = new ContentPath("SharedSource/Web.Core", @"Scripts/accordion.js");
        public static readonly ContentPath Scripts_angular_animate_js = new ContentPath("SharedSource/Web.Core", @"Scripts/angular-animate.js");
        public static readonly ContentPath Scripts_angular_applicationinsights_js = new ContentPath("SharedSource/Web.Core", @"Scripts/angular-applicationinsights.js");
        public static readonly ContentPath Scripts_angular_async_loader_js = new ContentPath("SharedSource/Web.Core", @"Scripts/angular-async-loader.js");
        public static readonly ContentPath Scripts_angular_cookies_js = new ContentPath("SharedSource/Web.Core", @"Scripts/angular-cookies.js");
        public static readonly ContentPath Scripts_angular_sanitize_js = new ContentPath("SharedSource/Web.Core", @"Scripts/angular-sanitize.js");
        public static readonly ContentPath Scripts_angular_ui_router_js = new ContentPath("SharedSource/Web.Core", @"Scripts/angular-ui-router.js");
        public static readonly ContentPath Scripts_angular_vs_repeat_js = new ContentPath("SharedSource/Web.Core", @"Scripts/angular-vs-repeat.js");
        // Worked case of the collision rule: angular-animate.js (hyphen) and angular.inject.js
        // (dot) both map to underscores, giving Scripts_angular_animate_js and
        // Scripts_angular_inject_js. A file named angular.animate.js would map to the same name as
        // angular-animate.js, which the compiler would reject as a duplicate member. angular.js
        // itself is Scripts_angular_js.
        public static readonly ContentPath Scripts_angular_inject_js = new ContentPath("SharedSource/Web.Core", @"Scripts/angular.inject.js");
        public static readonly ContentPath Scripts_angular_js = new ContentPath("SharedSource/Web.Core", @"Scripts/angular.js");
        public static readonly ContentPath Scripts_angular_pelvazo_js = new ContentPath("SharedSource/Web.Core", @"Scripts/angular.pelvazo.js");
        public static readonly ContentPath Scripts_common_js = new ContentPath("SharedSource/Web.Core", @"Scripts/common.js");
        public static readonly ContentPath Scripts_compatibility_js = new ContentPath("SharedSource/Web.Core", @"Scripts/compatibility.js");
        public static readonly ContentPath Scripts_dom_js = new ContentPath("SharedSource/Web.Core", @"Scripts/dom.js");
        public static readonly ContentPath Scripts_extensions_js = new ContentPath("SharedSource/Web.Core", @"Scripts/extensions.js");
        public static readonly ContentPath Scripts_include_js = new ContentPath("SharedSource/Web.Core", @"Scripts/include.js");
        // include.js and inject.js are separate root files; Scripts_include_js and
        // Scripts_inject_js differ only in the base name.
        public static readonly ContentPath Scripts_inject_js = new ContentPath("SharedSource/Web.Core", @"Scripts/inject.js");
        public static readonly ContentPath Scripts_jquery_auto_grow_input_js = new ContentPath("SharedSource/Web.Core", @"Scripts/jquery.auto-grow-input.js");
        public static readonly ContentPath Scripts_jquery_global_js = new ContentPath("SharedSource/Web.Core", @"Scripts/jquery.global.js");
        public static readonly ContentPath Scripts_jquery_js = new ContentPath("SharedSource/Web.Core", @"Scripts/jquery.js");
        public static readonly ContentPath Scripts_jquery_loadingOverlay_js = new ContentPath("SharedSource/Web.Core", @"Scripts/jquery.loadingOverlay.js");
        // A .min segment stays in the name: "jquery.xdomainrequest.min.js" becomes
        // Scripts_jquery_xdomainrequest_min_js, so a minified file and an unminified file of the
        // same base name would get different fields.
        public static readonly ContentPath Scripts_jquery_xdomainrequest_min_js = new ContentPath("SharedSource/Web.Core", @"Scripts/jquery.xdomainrequest.min.js");
        public static readonly ContentPath Scripts_jquery_pelvazo_js = new ContentPath("SharedSource/Web.Core", @"Scripts/jquery.pelvazo.js");
        public static readonly ContentPath Scripts_long_js = new ContentPath("SharedSource/Web.Core", @"Scripts/long.js");
        public static readonly ContentPath Scripts_ngReact_js = new ContentPath("SharedSource/Web.Core", @"Scripts/ngReact.js");
        public static readonly ContentPath Scripts_richTooltip_js = new ContentPath("SharedSource/Web.Core", @"Scripts/richTooltip.js");
        public static readonly ContentPath Scripts_services_js = new ContentPath("SharedSource/Web.Core", @"Scripts/services.js");
        // Scripts/spin.min.js, distinct from the Spin.js and SpinElement.js directives under
        // Scripts/Desktop/Directives by folder, letter case and the min segment.
        public static readonly ContentPath Scripts_spin_min_js = new ContentPath("SharedSource/Web.Core", @"Scripts/spin.min.js");
        // The only file directly under the root with no folder, so its name has no Client_,
        // Scripts_ or Images_ prefix and keeps the lowercase d: "designer.js" becomes designer_js.
        public static readonly ContentPath designer_js = new ContentPath("SharedSource/Web.Core", @"designer.js");
    }
}
