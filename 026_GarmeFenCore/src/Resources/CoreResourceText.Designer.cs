// Text class for CoreResourceText.resx: one property a name its callers read, each read from the
// ResourceManager "GarmeFen.Core.Resources.CoreResourceText" (the resx ships beside this file in its plainest form).
namespace GarmeFen.Core.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class CoreResourceText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal CoreResourceText() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarmeFen.Core.Resources.CoreResourceText", typeof(CoreResourceText).Assembly);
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

        public static string CopyOfName {
            get {
                return ResourceManager.GetString("CopyOfName", resourceCulture);
            }
        }

        public static string CopyOfNameMultiple {
            get {
                return ResourceManager.GetString("CopyOfNameMultiple", resourceCulture);
            }
        }

        public static string Error_AccessDeniedToTaggedResource {
            get {
                return ResourceManager.GetString("Error_AccessDeniedToTaggedResource", resourceCulture);
            }
        }

        public static string Error_BrokenResource {
            get {
                return ResourceManager.GetString("Error_BrokenResource", resourceCulture);
            }
        }

        public static string Error_FileLargerThanAllowedLimit {
            get {
                return ResourceManager.GetString("Error_FileLargerThanAllowedLimit", resourceCulture);
            }
        }

        public static string Error_MimeTypeValidationFailed {
            get {
                return ResourceManager.GetString("Error_MimeTypeValidationFailed", resourceCulture);
            }
        }

        public static string Error_PotentiallyUnsafeBlob {
            get {
                return ResourceManager.GetString("Error_PotentiallyUnsafeBlob", resourceCulture);
            }
        }

        public static string Error_ResourceFromDifferentOrganization {
            get {
                return ResourceManager.GetString("Error_ResourceFromDifferentOrganization", resourceCulture);
            }
        }

        public static string Error_ResourceSummary {
            get {
                return ResourceManager.GetString("Error_ResourceSummary", resourceCulture);
            }
        }

        public static string Error_UnsupportedFileUpload {
            get {
                return ResourceManager.GetString("Error_UnsupportedFileUpload", resourceCulture);
            }
        }

        public static string Folder {
            get {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }

        public static string Label_Incoming {
            get {
                return ResourceManager.GetString("Label_Incoming", resourceCulture);
            }
        }

        public static string Label_Original {
            get {
                return ResourceManager.GetString("Label_Original", resourceCulture);
            }
        }

        public static string Message_CannotBeReservedNames {
            get {
                return ResourceManager.GetString("Message_CannotBeReservedNames", resourceCulture);
            }
        }

        public static string Message_CannotContainCharacters {
            get {
                return ResourceManager.GetString("Message_CannotContainCharacters", resourceCulture);
            }
        }

        public static string Message_ConflictNameWithFolder {
            get {
                return ResourceManager.GetString("Message_ConflictNameWithFolder", resourceCulture);
            }
        }

        public static string Message_DuplicateName {
            get {
                return ResourceManager.GetString("Message_DuplicateName", resourceCulture);
            }
        }

        public static string Message_DuplicateResourcePath {
            get {
                return ResourceManager.GetString("Message_DuplicateResourcePath", resourceCulture);
            }
        }

        public static string Message_DuplicateResourcePathTechnical {
            get {
                return ResourceManager.GetString("Message_DuplicateResourcePathTechnical", resourceCulture);
            }
        }

        public static string Message_NameRequired {
            get {
                return ResourceManager.GetString("Message_NameRequired", resourceCulture);
            }
        }

        public static string Message_ResourceNameDoesNotMatchConditions {
            get {
                return ResourceManager.GetString("Message_ResourceNameDoesNotMatchConditions", resourceCulture);
            }
        }

        public static string Message_SelectedItemsCannotBeCopied {
            get {
                return ResourceManager.GetString("Message_SelectedItemsCannotBeCopied", resourceCulture);
            }
        }

        public static string Message_SelectedItemsCannotBeCut {
            get {
                return ResourceManager.GetString("Message_SelectedItemsCannotBeCut", resourceCulture);
            }
        }

        public static string Message_SelectedItemsCannotBePasted {
            get {
                return ResourceManager.GetString("Message_SelectedItemsCannotBePasted", resourceCulture);
            }
        }

        public static string NameMultiple {
            get {
                return ResourceManager.GetString("NameMultiple", resourceCulture);
            }
        }

        public static string NewResourceName {
            get {
                return ResourceManager.GetString("NewResourceName", resourceCulture);
            }
        }

        public static string NullResource {
            get {
                return ResourceManager.GetString("NullResource", resourceCulture);
            }
        }

        public static string TypeName_Blob {
            get {
                return ResourceManager.GetString("TypeName_Blob", resourceCulture);
            }
        }

        public static string TypeName_CompressedBlob {
            get {
                return ResourceManager.GetString("TypeName_CompressedBlob", resourceCulture);
            }
        }

        public static string TypeName_ConflictResource {
            get {
                return ResourceManager.GetString("TypeName_ConflictResource", resourceCulture);
            }
        }

        public static string TypeName_CsvBlob {
            get {
                return ResourceManager.GetString("TypeName_CsvBlob", resourceCulture);
            }
        }

        public static string TypeName_ExcelBlob {
            get {
                return ResourceManager.GetString("TypeName_ExcelBlob", resourceCulture);
            }
        }

        public static string TypeName_JsonBlob {
            get {
                return ResourceManager.GetString("TypeName_JsonBlob", resourceCulture);
            }
        }

        public static string TypeName_TableauDataSourceBlob {
            get {
                return ResourceManager.GetString("TypeName_TableauDataSourceBlob", resourceCulture);
            }
        }

        public static string TypeName_TableauWorkbookBlob {
            get {
                return ResourceManager.GetString("TypeName_TableauWorkbookBlob", resourceCulture);
            }
        }

        public static string TypeName_TextBlob {
            get {
                return ResourceManager.GetString("TypeName_TextBlob", resourceCulture);
            }
        }

        public static string TypeName_XmlBlob {
            get {
                return ResourceManager.GetString("TypeName_XmlBlob", resourceCulture);
            }
        }

        public static string RootFolderMustBePublicOrPersonalFoldersEGDefaultOrganization {
            get {
                return ResourceManager.GetString("RootFolderMustBePublicOrPersonalFoldersEGDefaultOrganization", resourceCulture);
            }
        }

        public static string UnableToFindOrganization0 {
            get {
                return ResourceManager.GetString("UnableToFindOrganization0", resourceCulture);
            }
        }

        public static string Untitled {
            get {
                return ResourceManager.GetString("Untitled", resourceCulture);
            }
        }

        public static string UpgradeReport {
            get {
                return ResourceManager.GetString("UpgradeReport", resourceCulture);
            }
        }

        public static string UpgradeReportFolderName {
            get {
                return ResourceManager.GetString("UpgradeReportFolderName", resourceCulture);
            }
        }

        public static string Upgrade_ConnectAsLoggedInUserNoLongerSupported {
            get {
                return ResourceManager.GetString("Upgrade_ConnectAsLoggedInUserNoLongerSupported", resourceCulture);
            }
        }

        public static string Upgrade_SystemExtensionsChanged {
            get {
                return ResourceManager.GetString("Upgrade_SystemExtensionsChanged", resourceCulture);
            }
        }
    }
}
