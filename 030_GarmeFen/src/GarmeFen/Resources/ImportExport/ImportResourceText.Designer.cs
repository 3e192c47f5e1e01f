namespace GarmeFen.Resources.ImportExport {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ImportResourceText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ImportResourceText() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarmeFen.Resources.ImportExport.ImportResourceText", typeof(ImportResourceText).Assembly);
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
        
        public static string CannotViewResource {
            get {
                return ResourceManager.GetString("CannotViewResource", resourceCulture);
            }
        }
        
        public static string ImportTypeName {
            get {
                return ResourceManager.GetString("ImportTypeName", resourceCulture);
            }
        }
        
        public static string Label_MeasureGroup_Description {
            get {
                return ResourceManager.GetString("Label_MeasureGroup_Description", resourceCulture);
            }
        }
        
        public static string Label_MemberProperty_Description {
            get {
                return ResourceManager.GetString("Label_MemberProperty_Description", resourceCulture);
            }
        }
        
        public static string Label_UniqueName_Description {
            get {
                return ResourceManager.GetString("Label_UniqueName_Description", resourceCulture);
            }
        }
        
        public static string Message_ValidateResourcesProgress {
            get {
                return ResourceManager.GetString("Message_ValidateResourcesProgress", resourceCulture);
            }
        }
        
        public static string MissingMemberType_Dimension {
            get {
                return ResourceManager.GetString("MissingMemberType_Dimension", resourceCulture);
            }
        }
        
        public static string MissingMemberType_Dimension_Desc {
            get {
                return ResourceManager.GetString("MissingMemberType_Dimension_Desc", resourceCulture);
            }
        }
        
        public static string MissingMemberType_DimensionAttribute {
            get {
                return ResourceManager.GetString("MissingMemberType_DimensionAttribute", resourceCulture);
            }
        }
        
        public static string MissingMemberType_DimensionAttribute_Desc {
            get {
                return ResourceManager.GetString("MissingMemberType_DimensionAttribute_Desc", resourceCulture);
            }
        }
        
        public static string MissingMemberType_Hierarchy {
            get {
                return ResourceManager.GetString("MissingMemberType_Hierarchy", resourceCulture);
            }
        }
        
        public static string MissingMemberType_Hierarchy_Desc {
            get {
                return ResourceManager.GetString("MissingMemberType_Hierarchy_Desc", resourceCulture);
            }
        }
        
        public static string MissingMemberType_Level {
            get {
                return ResourceManager.GetString("MissingMemberType_Level", resourceCulture);
            }
        }
        
        public static string MissingMemberType_Level_Desc {
            get {
                return ResourceManager.GetString("MissingMemberType_Level_Desc", resourceCulture);
            }
        }
        
        public static string MissingMemberType_Measure {
            get {
                return ResourceManager.GetString("MissingMemberType_Measure", resourceCulture);
            }
        }
        
        public static string MissingMemberType_Measure_Desc {
            get {
                return ResourceManager.GetString("MissingMemberType_Measure_Desc", resourceCulture);
            }
        }
        
        public static string MissingMemberType_MeasureGroup {
            get {
                return ResourceManager.GetString("MissingMemberType_MeasureGroup", resourceCulture);
            }
        }
        
        public static string MissingMemberType_MeasureGroup_Desc {
            get {
                return ResourceManager.GetString("MissingMemberType_MeasureGroup_Desc", resourceCulture);
            }
        }
        
        public static string MissingMemberType_MeasuresHierarchy {
            get {
                return ResourceManager.GetString("MissingMemberType_MeasuresHierarchy", resourceCulture);
            }
        }
        
        public static string MissingMemberType_MeasuresHierarchy_Desc {
            get {
                return ResourceManager.GetString("MissingMemberType_MeasuresHierarchy_Desc", resourceCulture);
            }
        }
        
        public static string MissingMemberType_Member {
            get {
                return ResourceManager.GetString("MissingMemberType_Member", resourceCulture);
            }
        }
        
        public static string MissingMemberType_Member_Desc {
            get {
                return ResourceManager.GetString("MissingMemberType_Member_Desc", resourceCulture);
            }
        }
        
        public static string MissingMemberType_MemberProperty {
            get {
                return ResourceManager.GetString("MissingMemberType_MemberProperty", resourceCulture);
            }
        }
        
        public static string MissingMemberType_MemberProperty_Desc {
            get {
                return ResourceManager.GetString("MissingMemberType_MemberProperty_Desc", resourceCulture);
            }
        }
        
        public static string MissingMemberType_NamedSet {
            get {
                return ResourceManager.GetString("MissingMemberType_NamedSet", resourceCulture);
            }
        }
        
        public static string MissingMemberType_NamedSet_Desc {
            get {
                return ResourceManager.GetString("MissingMemberType_NamedSet_Desc", resourceCulture);
            }
        }
        
        public static string MissingMemberType_OrphanedMemberHierarchy {
            get {
                return ResourceManager.GetString("MissingMemberType_OrphanedMemberHierarchy", resourceCulture);
            }
        }
        
        public static string MissingMemberType_OrphanedMemberHierarchy_Desc {
            get {
                return ResourceManager.GetString("MissingMemberType_OrphanedMemberHierarchy_Desc", resourceCulture);
            }
        }
        
        public static string ResourceCannotBeFound {
            get {
                return ResourceManager.GetString("ResourceCannotBeFound", resourceCulture);
            }
        }
        
        public static string Upgrade_CubeMapping {
            get {
                return ResourceManager.GetString("Upgrade_CubeMapping", resourceCulture);
            }
        }
    }
}
