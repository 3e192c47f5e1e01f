// Text class for FolderText.resx: one property a name its callers read, each read from the
// ResourceManager "Pelvazo.Web.Core.Localization.FolderText" (the resx ships beside this file in its plainest form).
namespace Pelvazo.Web.Core.Localization {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class FolderText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal FolderText() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pelvazo.Web.Core.Localization.FolderText", typeof(FolderText).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Button_Cancel {
            get {
                return ResourceManager.GetString("Button_Cancel", resourceCulture);
            }
        }

        public static string Button_Replace {
            get {
                return ResourceManager.GetString("Button_Replace", resourceCulture);
            }
        }

        public static string Button_ResolveManually {
            get {
                return ResourceManager.GetString("Button_ResolveManually", resourceCulture);
            }
        }

        public static string Button_Skip {
            get {
                return ResourceManager.GetString("Button_Skip", resourceCulture);
            }
        }

        public static string Label_Category_Folder {
            get {
                return ResourceManager.GetString("Label_Category_Folder", resourceCulture);
            }
        }

        public static string Label_ChangeConnection {
            get {
                return ResourceManager.GetString("Label_ChangeConnection", resourceCulture);
            }
        }

        public static string Label_ConfirmDelete {
            get {
                return ResourceManager.GetString("Label_ConfirmDelete", resourceCulture);
            }
        }

        public static string Label_ConfirmReplace {
            get {
                return ResourceManager.GetString("Label_ConfirmReplace", resourceCulture);
            }
        }

        public static string Label_Copy {
            get {
                return ResourceManager.GetString("Label_Copy", resourceCulture);
            }
        }

        public static string Label_Cut {
            get {
                return ResourceManager.GetString("Label_Cut", resourceCulture);
            }
        }

        public static string Label_Delete {
            get {
                return ResourceManager.GetString("Label_Delete", resourceCulture);
            }
        }

        public static string Label_Export {
            get {
                return ResourceManager.GetString("Label_Export", resourceCulture);
            }
        }

        public static string Label_Import {
            get {
                return ResourceManager.GetString("Label_Import", resourceCulture);
            }
        }

        public static string Label_ImportExisting {
            get {
                return ResourceManager.GetString("Label_ImportExisting", resourceCulture);
            }
        }

        public static string Label_MapResources {
            get {
                return ResourceManager.GetString("Label_MapResources", resourceCulture);
            }
        }

        public static string Label_MissingMembers {
            get {
                return ResourceManager.GetString("Label_MissingMembers", resourceCulture);
            }
        }

        public static string Label_NewFolder {
            get {
                return ResourceManager.GetString("Label_NewFolder", resourceCulture);
            }
        }

        public static string Label_Paste {
            get {
                return ResourceManager.GetString("Label_Paste", resourceCulture);
            }
        }

        public static string Label_Refresh {
            get {
                return ResourceManager.GetString("Label_Refresh", resourceCulture);
            }
        }

        public static string Label_Rename {
            get {
                return ResourceManager.GetString("Label_Rename", resourceCulture);
            }
        }

        public static string Label_RenameResource {
            get {
                return ResourceManager.GetString("Label_RenameResource", resourceCulture);
            }
        }

        public static string Label_ResourceWithNameAlreadyExists {
            get {
                return ResourceManager.GetString("Label_ResourceWithNameAlreadyExists", resourceCulture);
            }
        }

        public static string Label_ResourceWithNameExists {
            get {
                return ResourceManager.GetString("Label_ResourceWithNameExists", resourceCulture);
            }
        }

        public static string Label_ReviewCalculations {
            get {
                return ResourceManager.GetString("Label_ReviewCalculations", resourceCulture);
            }
        }

        public static string Label_Upload {
            get {
                return ResourceManager.GetString("Label_Upload", resourceCulture);
            }
        }

        public static string Label_Validate {
            get {
                return ResourceManager.GetString("Label_Validate", resourceCulture);
            }
        }

        public static string Message_AllContentUnlicensed {
            get {
                return ResourceManager.GetString("Message_AllContentUnlicensed", resourceCulture);
            }
        }

        public static string Message_CannotManageSecurity {
            get {
                return ResourceManager.GetString("Message_CannotManageSecurity", resourceCulture);
            }
        }

        public static string Message_ConfirmDeleteSpecificResources {
            get {
                return ResourceManager.GetString("Message_ConfirmDeleteSpecificResources", resourceCulture);
            }
        }

        public static string Message_ConfirmDeleteSpecificResourcesAndMore {
            get {
                return ResourceManager.GetString("Message_ConfirmDeleteSpecificResourcesAndMore", resourceCulture);
            }
        }

        public static string Message_DependentResources {
            get {
                return ResourceManager.GetString("Message_DependentResources", resourceCulture);
            }
        }

        public static string Message_ConflictPromptNoReplace {
            get {
                return ResourceManager.GetString("Message_ConflictPromptNoReplace", resourceCulture);
            }
        }

        public static string Message_DestinationDoesNotExist {
            get {
                return ResourceManager.GetString("Message_DestinationDoesNotExist", resourceCulture);
            }
        }

        public static string Message_InvalidResourceType {
            get {
                return ResourceManager.GetString("Message_InvalidResourceType", resourceCulture);
            }
        }

        public static string Message_PasteIntoSelf {
            get {
                return ResourceManager.GetString("Message_PasteIntoSelf", resourceCulture);
            }
        }

        public static string Message_PasteSuccessfulWithExcludedResources {
            get {
                return ResourceManager.GetString("Message_PasteSuccessfulWithExcludedResources", resourceCulture);
            }
        }

        public static string Message_ResourcesNotDeleted {
            get {
                return ResourceManager.GetString("Message_ResourcesNotDeleted", resourceCulture);
            }
        }

        public static string Message_Unlicensed {
            get {
                return ResourceManager.GetString("Message_Unlicensed", resourceCulture);
            }
        }

        public static string Messsage_ConflictPrompt {
            get {
                return ResourceManager.GetString("Messsage_ConflictPrompt", resourceCulture);
            }
        }

        public static string Title_CannotManageSecurity {
            get {
                return ResourceManager.GetString("Title_CannotManageSecurity", resourceCulture);
            }
        }

        public static string Title_PasteConflict {
            get {
                return ResourceManager.GetString("Title_PasteConflict", resourceCulture);
            }
        }

        public static string Title_PasteIntoSelf {
            get {
                return ResourceManager.GetString("Title_PasteIntoSelf", resourceCulture);
            }
        }

        public static string Title_ResourceExists {
            get {
                return ResourceManager.GetString("Title_ResourceExists", resourceCulture);
            }
        }

        public static string Title_SelectedItemsCannotBeCopied {
            get {
                return ResourceManager.GetString("Title_SelectedItemsCannotBeCopied", resourceCulture);
            }
        }

        public static string Title_SelectedItemsCannotBeCut {
            get {
                return ResourceManager.GetString("Title_SelectedItemsCannotBeCut", resourceCulture);
            }
        }

        public static string Title_UnlicensedContent {
            get {
                return ResourceManager.GetString("Title_UnlicensedContent", resourceCulture);
            }
        }

        public static string ToolTip_Category_Folder {
            get {
                return ResourceManager.GetString("ToolTip_Category_Folder", resourceCulture);
            }
        }

        public static string ToolTip_ChangeConnection {
            get {
                return ResourceManager.GetString("ToolTip_ChangeConnection", resourceCulture);
            }
        }

        public static string ToolTip_Copy {
            get {
                return ResourceManager.GetString("ToolTip_Copy", resourceCulture);
            }
        }

        public static string ToolTip_Cut {
            get {
                return ResourceManager.GetString("ToolTip_Cut", resourceCulture);
            }
        }

        public static string ToolTip_Delete {
            get {
                return ResourceManager.GetString("ToolTip_Delete", resourceCulture);
            }
        }

        public static string ToolTip_Export {
            get {
                return ResourceManager.GetString("ToolTip_Export", resourceCulture);
            }
        }

        public static string ToolTip_Import {
            get {
                return ResourceManager.GetString("ToolTip_Import", resourceCulture);
            }
        }

        public static string ToolTip_ImportExisting {
            get {
                return ResourceManager.GetString("ToolTip_ImportExisting", resourceCulture);
            }
        }

        public static string ToolTip_MapResources {
            get {
                return ResourceManager.GetString("ToolTip_MapResources", resourceCulture);
            }
        }

        public static string ToolTip_MissingMembers {
            get {
                return ResourceManager.GetString("ToolTip_MissingMembers", resourceCulture);
            }
        }

        public static string ToolTip_Paste {
            get {
                return ResourceManager.GetString("ToolTip_Paste", resourceCulture);
            }
        }

        public static string ToolTip_Refresh {
            get {
                return ResourceManager.GetString("ToolTip_Refresh", resourceCulture);
            }
        }

        public static string ToolTip_Rename {
            get {
                return ResourceManager.GetString("ToolTip_Rename", resourceCulture);
            }
        }

        public static string ToolTip_ReviewCalculations {
            get {
                return ResourceManager.GetString("ToolTip_ReviewCalculations", resourceCulture);
            }
        }

        public static string ToolTip_Upload {
            get {
                return ResourceManager.GetString("ToolTip_Upload", resourceCulture);
            }
        }

        public static string ToolTip_Validate {
            get {
                return ResourceManager.GetString("ToolTip_Validate", resourceCulture);
            }
        }
    }
}
