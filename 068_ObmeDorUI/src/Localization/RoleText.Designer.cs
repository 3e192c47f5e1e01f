namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class RoleText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RoleText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.RoleText", typeof(RoleText).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active directory group provider.
        /// </summary>
        public static string ActiveDirectoryGroupProvider {
            get {
                return ResourceManager.GetString("ActiveDirectoryGroupProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active directory user provider.
        /// </summary>
        public static string ActiveDirectoryUserProvider {
            get {
                return ResourceManager.GetString("ActiveDirectoryUserProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional pipelines.
        /// </summary>
        public static string AdditionalPipelines {
            get {
                return ResourceManager.GetString("AdditionalPipelines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All member access.
        /// </summary>
        public static string AllMemberAccess {
            get {
                return ResourceManager.GetString("AllMemberAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cube member resolution hierarchy used.
        /// </summary>
        public static string CubeMemberResolution_HierarchyUsed {
            get {
                return ResourceManager.GetString("CubeMemberResolution_HierarchyUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cube member resolution members not from same attribute.
        /// </summary>
        public static string CubeMemberResolution_MembersNotFromSameAttribute {
            get {
                return ResourceManager.GetString("CubeMemberResolution_MembersNotFromSameAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cube member resolution missing attribute.
        /// </summary>
        public static string CubeMemberResolution_MissingAttribute {
            get {
                return ResourceManager.GetString("CubeMemberResolution_MissingAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cube member resolution missing cube dimension.
        /// </summary>
        public static string CubeMemberResolution_MissingCubeDimension {
            get {
                return ResourceManager.GetString("CubeMemberResolution_MissingCubeDimension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cube member resolution named set dimensionality not singular.
        /// </summary>
        public static string CubeMemberResolution_NamedSetDimensionalityNotSingular {
            get {
                return ResourceManager.GetString("CubeMemberResolution_NamedSetDimensionalityNotSingular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cube member resolution no members.
        /// </summary>
        public static string CubeMemberResolution_NoMembers {
            get {
                return ResourceManager.GetString("CubeMemberResolution_NoMembers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cube member resolution no model server.
        /// </summary>
        public static string CubeMemberResolution_NoModelServer {
            get {
                return ResourceManager.GetString("CubeMemberResolution_NoModelServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cube member resolution wrong cube dimension.
        /// </summary>
        public static string CubeMemberResolution_WrongCubeDimension {
            get {
                return ResourceManager.GetString("CubeMemberResolution_WrongCubeDimension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default new role name.
        /// </summary>
        public static string DefaultNewRoleName {
            get {
                return ResourceManager.GetString("DefaultNewRoleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dimension permissions heading.
        /// </summary>
        public static string DimensionPermissionsHeading {
            get {
                return ResourceManager.GetString("DimensionPermissionsHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter measures.
        /// </summary>
        public static string FilterMeasures {
            get {
                return ResourceManager.GetString("FilterMeasures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Limit to.
        /// </summary>
        public static string LimitTo {
            get {
                return ResourceManager.GetString("LimitTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modules.
        /// </summary>
        public static string Modules {
            get {
                return ResourceManager.GetString("Modules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pelvazo groups and users provider.
        /// </summary>
        public static string PelvazoGroupsAndUsersProvider {
            get {
                return ResourceManager.GetString("PelvazoGroupsAndUsersProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pelvazo groups provider.
        /// </summary>
        public static string PelvazoGroupsProvider {
            get {
                return ResourceManager.GetString("PelvazoGroupsProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pelvazo users provider.
        /// </summary>
        public static string PelvazoUsersProvider {
            get {
                return ResourceManager.GetString("PelvazoUsersProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Provider.
        /// </summary>
        public static string Provider {
            get {
                return ResourceManager.GetString("Provider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Role.
        /// </summary>
        public static string Role {
            get {
                return ResourceManager.GetString("Role", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Role members.
        /// </summary>
        public static string RoleMembers {
            get {
                return ResourceManager.GetString("RoleMembers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roles folder name.
        /// </summary>
        public static string RolesFolderName {
            get {
                return ResourceManager.GetString("RolesFolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schema.
        /// </summary>
        public static string Schema {
            get {
                return ResourceManager.GetString("Schema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schema all.
        /// </summary>
        public static string SchemaAll {
            get {
                return ResourceManager.GetString("SchemaAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tabular entra id groups provider.
        /// </summary>
        public static string TabularEntraIdGroupsProvider {
            get {
                return ResourceManager.GetString("TabularEntraIdGroupsProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tabular entra id users provider.
        /// </summary>
        public static string TabularEntraIdUsersProvider {
            get {
                return ResourceManager.GetString("TabularEntraIdUsersProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User failed role publishing message: {0}.
        /// </summary>
        public static string UserFailedRolePublishingMessage {
            get {
                return ResourceManager.GetString("UserFailedRolePublishingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse.
        /// </summary>
        public static string Warehouse {
            get {
                return ResourceManager.GetString("Warehouse", resourceCulture);
            }
        }
    }
}
