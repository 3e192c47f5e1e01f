namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports {
    /// <summary>
    ///   The texts of resource import and the resolution wizard (missing members, connections), read from
    ///   ImportText.resx (plainest form: the names the code reads, in English; ImportStage's values under
    ///   "ImportStage_Value", ImportStage's progress descriptions under "ProgressMessage_...").
    /// </summary>
    public class ImportText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ImportText() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports.ImportText", typeof(ImportText).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Label_CannotImport {
            get {
                return ResourceManager.GetString("Label_CannotImport", resourceCulture);
            }
        }

        public static string Label_PromptOnImport {
            get {
                return ResourceManager.GetString("Label_PromptOnImport", resourceCulture);
            }
        }

        public static string Label_RemoveBrokenFormatting {
            get {
                return ResourceManager.GetString("Label_RemoveBrokenFormatting", resourceCulture);
            }
        }

        public static string Label_ResolutionWizard {
            get {
                return ResourceManager.GetString("Label_ResolutionWizard", resourceCulture);
            }
        }

        public static string Label_ShowFormattedMembers {
            get {
                return ResourceManager.GetString("Label_ShowFormattedMembers", resourceCulture);
            }
        }

        public static string Message_ApplyingMissingMemberMappings {
            get {
                return ResourceManager.GetString("Message_ApplyingMissingMemberMappings", resourceCulture);
            }
        }

        public static string Message_DBTimeout {
            get {
                return ResourceManager.GetString("Message_DBTimeout", resourceCulture);
            }
        }

        public static string Message_FileCorrupt {
            get {
                return ResourceManager.GetString("Message_FileCorrupt", resourceCulture);
            }
        }

        public static string Message_MappedResourceDoesNotMatchResourceType {
            get {
                return ResourceManager.GetString("Message_MappedResourceDoesNotMatchResourceType", resourceCulture);
            }
        }

        public static string Message_NoResources {
            get {
                return ResourceManager.GetString("Message_NoResources", resourceCulture);
            }
        }

        public static string Message_NoResourcesAfterConflicts {
            get {
                return ResourceManager.GetString("Message_NoResourcesAfterConflicts", resourceCulture);
            }
        }

        public static string Message_RemovingBrokenFormatting {
            get {
                return ResourceManager.GetString("Message_RemovingBrokenFormatting", resourceCulture);
            }
        }

        public static string Message_RemovingMissingObjects {
            get {
                return ResourceManager.GetString("Message_RemovingMissingObjects", resourceCulture);
            }
        }

        public static string Message_ResourcesFromFuture {
            get {
                return ResourceManager.GetString("Message_ResourcesFromFuture", resourceCulture);
            }
        }

        public static string Message_ResourcesUpdated {
            get {
                return ResourceManager.GetString("Message_ResourcesUpdated", resourceCulture);
            }
        }

        public static string Message_SomeResourcesAreTooOld {
            get {
                return ResourceManager.GetString("Message_SomeResourcesAreTooOld", resourceCulture);
            }
        }

        public static string Title_ResourcesRemoved {
            get {
                return ResourceManager.GetString("Title_ResourcesRemoved", resourceCulture);
            }
        }

        public static string ToolTip_PromptOnImport {
            get {
                return ResourceManager.GetString("ToolTip_PromptOnImport", resourceCulture);
            }
        }

        public static string ToolTip_RemoveMissingFormattedMembers {
            get {
                return ResourceManager.GetString("ToolTip_RemoveMissingFormattedMembers", resourceCulture);
            }
        }

        public static string ToolTip_ShowFormattedMissingMembers {
            get {
                return ResourceManager.GetString("ToolTip_ShowFormattedMissingMembers", resourceCulture);
            }
        }
    }
}
