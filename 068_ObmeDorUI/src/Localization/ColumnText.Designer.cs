namespace ObmeDor.UI.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ColumnText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ColumnText() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ColumnText", typeof(ColumnText).Assembly);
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
        ///   Looks up a localized string similar to Calculation default name.
        /// </summary>
        public static string Calculation_DefaultName {
            get {
                return ResourceManager.GetString("Calculation_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown number.
        /// </summary>
        public static string Caption_UnknownNumber {
            get {
                return ResourceManager.GetString("Caption_UnknownNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional key columns.
        /// </summary>
        public static string Label_AdditionalKeyColumns {
            get {
                return ResourceManager.GetString("Label_AdditionalKeyColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional warehouse key columns.
        /// </summary>
        public static string Label_AdditionalWarehouseKeyColumns {
            get {
                return ResourceManager.GetString("Label_AdditionalWarehouseKeyColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggregation type.
        /// </summary>
        public static string Label_AggregationType {
            get {
                return ResourceManager.GetString("Label_AggregationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attribute display type.
        /// </summary>
        public static string Label_AttributeDisplayType {
            get {
                return ResourceManager.GetString("Label_AttributeDisplayType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format string.
        /// </summary>
        public static string Label_FormatString {
            get {
                return ResourceManager.GetString("Label_FormatString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is hidden.
        /// </summary>
        public static string Label_IsHidden {
            get {
                return ResourceManager.GetString("Label_IsHidden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link template.
        /// </summary>
        public static string Label_LinkTemplate {
            get {
                return ResourceManager.GetString("Label_LinkTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link template value.
        /// </summary>
        public static string Label_LinkTemplateValue {
            get {
                return ResourceManager.GetString("Label_LinkTemplateValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lookup column pipeline.
        /// </summary>
        public static string Label_Lookup_Column_Pipeline {
            get {
                return ResourceManager.GetString("Label_Lookup_Column_Pipeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lookup path.
        /// </summary>
        public static string Label_Lookup_Path {
            get {
                return ResourceManager.GetString("Label_Lookup_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name column.
        /// </summary>
        public static string Label_NameColumn {
            get {
                return ResourceManager.GetString("Label_NameColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order by.
        /// </summary>
        public static string Label_OrderBy {
            get {
                return ResourceManager.GetString("Label_OrderBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order by attribute.
        /// </summary>
        public static string Label_OrderByAttribute {
            get {
                return ResourceManager.GetString("Label_OrderByAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property of.
        /// </summary>
        public static string Label_PropertyOf {
            get {
                return ResourceManager.GetString("Label_PropertyOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reporting type.
        /// </summary>
        public static string Label_ReportingType {
            get {
                return ResourceManager.GetString("Label_ReportingType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Row count.
        /// </summary>
        public static string Label_RowCount {
            get {
                return ResourceManager.GetString("Label_RowCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link template custom option.
        /// </summary>
        public static string LinkTemplate_CustomOption {
            get {
                return ResourceManager.GetString("LinkTemplate_CustomOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tab calculation.
        /// </summary>
        public static string Tab_Calculation {
            get {
                return ResourceManager.GetString("Tab_Calculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tab lookup.
        /// </summary>
        public static string Tab_Lookup {
            get {
                return ResourceManager.GetString("Tab_Lookup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text values.
        /// </summary>
        public static string Text_Values {
            get {
                return ResourceManager.GetString("Text_Values", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title attribute.
        /// </summary>
        public static string Title_Attribute {
            get {
                return ResourceManager.GetString("Title_Attribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title measure.
        /// </summary>
        public static string Title_Measure {
            get {
                return ResourceManager.GetString("Title_Measure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title name.
        /// </summary>
        public static string Title_Name {
            get {
                return ResourceManager.GetString("Title_Name", resourceCulture);
            }
        }
    }
}
