namespace GarmeFen.Portal.Models.Admin {
    /// <summary>
    ///   The texts of the portal's first-run setup (database connection, administration token), read from
    ///   InitializationText.resx (plainest form: the names the setup reads, in English).
    /// </summary>
    public class InitializationText {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal InitializationText() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GarmeFen.Portal.Models.Admin.InitializationText", typeof(InitializationText).Assembly);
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

        public static string Title_AdministrationToken {
            get {
                return ResourceManager.GetString("Title_AdministrationToken", resourceCulture);
            }
        }

        public static string Title_DatabaseConnection {
            get {
                return ResourceManager.GetString("Title_DatabaseConnection", resourceCulture);
            }
        }

        public static string Validation_CannotConnect {
            get {
                return ResourceManager.GetString("Validation_CannotConnect", resourceCulture);
            }
        }

        public static string Validation_CannotCreateDatabase {
            get {
                return ResourceManager.GetString("Validation_CannotCreateDatabase", resourceCulture);
            }
        }

        public static string Validation_CannotUseDatabase {
            get {
                return ResourceManager.GetString("Validation_CannotUseDatabase", resourceCulture);
            }
        }

        public static string Validation_DatabaseAlreadyExists {
            get {
                return ResourceManager.GetString("Validation_DatabaseAlreadyExists", resourceCulture);
            }
        }

        public static string Validation_DatabaseConfigUserHasNoBackupPermission {
            get {
                return ResourceManager.GetString("Validation_DatabaseConfigUserHasNoBackupPermission", resourceCulture);
            }
        }

        public static string Validation_DatabaseDoesNotExist {
            get {
                return ResourceManager.GetString("Validation_DatabaseDoesNotExist", resourceCulture);
            }
        }

        public static string Validation_DatabaseTooNew {
            get {
                return ResourceManager.GetString("Validation_DatabaseTooNew", resourceCulture);
            }
        }

        public static string Validation_DatabaseTooOld {
            get {
                return ResourceManager.GetString("Validation_DatabaseTooOld", resourceCulture);
            }
        }

        public static string Validation_ImpersonationUserHasNoBackupPermission {
            get {
                return ResourceManager.GetString("Validation_ImpersonationUserHasNoBackupPermission", resourceCulture);
            }
        }

        public static string Validation_InvalidImpersonationCredentials {
            get {
                return ResourceManager.GetString("Validation_InvalidImpersonationCredentials", resourceCulture);
            }
        }

        public static string Validation_LoopbackServerNameIsUsedForWebFarm {
            get {
                return ResourceManager.GetString("Validation_LoopbackServerNameIsUsedForWebFarm", resourceCulture);
            }
        }

        public static string Validation_NoPermissionToCreateDatabase {
            get {
                return ResourceManager.GetString("Validation_NoPermissionToCreateDatabase", resourceCulture);
            }
        }

        public static string Validation_NotEnoughSpaceToCreateDatabase {
            get {
                return ResourceManager.GetString("Validation_NotEnoughSpaceToCreateDatabase", resourceCulture);
            }
        }

        public static string Validation_SQLServerVersion {
            get {
                return ResourceManager.GetString("Validation_SQLServerVersion", resourceCulture);
            }
        }

        public static string Validation_UnknownError {
            get {
                return ResourceManager.GetString("Validation_UnknownError", resourceCulture);
            }
        }
    }
}
