namespace Pelvazo.Web.Core.Localization
{
    /// <summary>
    /// Texts read as FolderText.X, from the embedded FolderText resources (manifest name Pelvazo.Web.Core.Localization.FolderText.resources;
    /// plain English values written from the names, with {0}.. where the callers format them).
    /// </summary>
    public class FolderText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal FolderText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("Pelvazo.Web.Core.Localization.FolderText", typeof(FolderText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Button_Cancel => ResourceManager.GetString("Button_Cancel", Culture);
        public static string Button_Replace => ResourceManager.GetString("Button_Replace", Culture);
        public static string Button_ResolveManually => ResourceManager.GetString("Button_ResolveManually", Culture);
        public static string Button_Skip => ResourceManager.GetString("Button_Skip", Culture);
        public static string Label_Category_Folder => ResourceManager.GetString("Label_Category_Folder", Culture);
        public static string Label_ChangeConnection => ResourceManager.GetString("Label_ChangeConnection", Culture);
        public static string Label_ConfirmDelete => ResourceManager.GetString("Label_ConfirmDelete", Culture);
        public static string Label_ConfirmReplace => ResourceManager.GetString("Label_ConfirmReplace", Culture);
        public static string Label_Copy => ResourceManager.GetString("Label_Copy", Culture);
        public static string Label_Cut => ResourceManager.GetString("Label_Cut", Culture);
        public static string Label_Delete => ResourceManager.GetString("Label_Delete", Culture);
        public static string Label_Export => ResourceManager.GetString("Label_Export", Culture);
        public static string Label_Import => ResourceManager.GetString("Label_Import", Culture);
        public static string Label_ImportExisting => ResourceManager.GetString("Label_ImportExisting", Culture);
        public static string Label_MapResources => ResourceManager.GetString("Label_MapResources", Culture);
        public static string Label_MissingMembers => ResourceManager.GetString("Label_MissingMembers", Culture);
        public static string Label_NewFolder => ResourceManager.GetString("Label_NewFolder", Culture);
        public static string Label_Paste => ResourceManager.GetString("Label_Paste", Culture);
        public static string Label_Refresh => ResourceManager.GetString("Label_Refresh", Culture);
        public static string Label_Rename => ResourceManager.GetString("Label_Rename", Culture);
        public static string Label_RenameResource => ResourceManager.GetString("Label_RenameResource", Culture);
        public static string Label_ResourceWithNameAlreadyExists => ResourceManager.GetString("Label_ResourceWithNameAlreadyExists", Culture);
        public static string Label_ResourceWithNameExists => ResourceManager.GetString("Label_ResourceWithNameExists", Culture);
        public static string Label_ReviewCalculations => ResourceManager.GetString("Label_ReviewCalculations", Culture);
        public static string Label_Upload => ResourceManager.GetString("Label_Upload", Culture);
        public static string Label_Validate => ResourceManager.GetString("Label_Validate", Culture);
        public static string Message_AllContentUnlicensed => ResourceManager.GetString("Message_AllContentUnlicensed", Culture);
        public static string Message_CannotManageSecurity => ResourceManager.GetString("Message_CannotManageSecurity", Culture);
        public static string Message_ConfirmDeleteSpecificResources => ResourceManager.GetString("Message_ConfirmDeleteSpecificResources", Culture);
        public static string Message_ConfirmDeleteSpecificResourcesAndMore => ResourceManager.GetString("Message_ConfirmDeleteSpecificResourcesAndMore", Culture);
        public static string Message_ConflictPromptNoReplace => ResourceManager.GetString("Message_ConflictPromptNoReplace", Culture);
        public static string Message_DestinationDoesNotExist => ResourceManager.GetString("Message_DestinationDoesNotExist", Culture);
        public static string Message_InvalidResourceType => ResourceManager.GetString("Message_InvalidResourceType", Culture);
        public static string Message_PasteIntoSelf => ResourceManager.GetString("Message_PasteIntoSelf", Culture);
        public static string Message_PasteSuccessfulWithExcludedResources => ResourceManager.GetString("Message_PasteSuccessfulWithExcludedResources", Culture);
        public static string Message_ResourcesNotDeleted => ResourceManager.GetString("Message_ResourcesNotDeleted", Culture);
        public static string Message_Unlicensed => ResourceManager.GetString("Message_Unlicensed", Culture);
        public static string Messsage_ConflictPrompt => ResourceManager.GetString("Messsage_ConflictPrompt", Culture);
        public static string Title_CannotManageSecurity => ResourceManager.GetString("Title_CannotManageSecurity", Culture);
        public static string Title_PasteConflict => ResourceManager.GetString("Title_PasteConflict", Culture);
        public static string Title_PasteIntoSelf => ResourceManager.GetString("Title_PasteIntoSelf", Culture);
        public static string Title_ResourceExists => ResourceManager.GetString("Title_ResourceExists", Culture);
        public static string Title_SelectedItemsCannotBeCopied => ResourceManager.GetString("Title_SelectedItemsCannotBeCopied", Culture);
        public static string Title_SelectedItemsCannotBeCut => ResourceManager.GetString("Title_SelectedItemsCannotBeCut", Culture);
        public static string Title_UnlicensedContent => ResourceManager.GetString("Title_UnlicensedContent", Culture);
        public static string ToolTip_Category_Folder => ResourceManager.GetString("ToolTip_Category_Folder", Culture);
        public static string ToolTip_ChangeConnection => ResourceManager.GetString("ToolTip_ChangeConnection", Culture);
        public static string ToolTip_Copy => ResourceManager.GetString("ToolTip_Copy", Culture);
        public static string ToolTip_Cut => ResourceManager.GetString("ToolTip_Cut", Culture);
        public static string ToolTip_Delete => ResourceManager.GetString("ToolTip_Delete", Culture);
        public static string ToolTip_Export => ResourceManager.GetString("ToolTip_Export", Culture);
        public static string ToolTip_Import => ResourceManager.GetString("ToolTip_Import", Culture);
        public static string ToolTip_ImportExisting => ResourceManager.GetString("ToolTip_ImportExisting", Culture);
        public static string ToolTip_MapResources => ResourceManager.GetString("ToolTip_MapResources", Culture);
        public static string ToolTip_MissingMembers => ResourceManager.GetString("ToolTip_MissingMembers", Culture);
        public static string ToolTip_Paste => ResourceManager.GetString("ToolTip_Paste", Culture);
        public static string ToolTip_Refresh => ResourceManager.GetString("ToolTip_Refresh", Culture);
        public static string ToolTip_Rename => ResourceManager.GetString("ToolTip_Rename", Culture);
        public static string ToolTip_ReviewCalculations => ResourceManager.GetString("ToolTip_ReviewCalculations", Culture);
        public static string ToolTip_Upload => ResourceManager.GetString("ToolTip_Upload", Culture);
        public static string ToolTip_Validate => ResourceManager.GetString("ToolTip_Validate", Culture);
    }
}
