/*
 * Supplies the expression template editor's texts as static properties, each reading one key from
 * an embedded resource table through a single ResourceManager. The manager is created on the first
 * property read and reused afterwards. Every read passes the shared Culture, so what callers get
 * depends on Culture at the moment of the read, not when the class was first used. Because nothing
 * caches the strings, each read is a fresh lookup that follows the normal culture fallback down to
 * the neutral table.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates
{
    /// <summary>
    /// Texts of the expression template (function) editor and its summary, read from the embedded ExpressionTemplateText resources (manifest name GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates.ExpressionTemplateText.resources;
    /// plainest form: the names the code reads, in English, with {0}.. where the callers format them).
    /// </summary>
    public class ExpressionTemplateText
    {
        /// <summary>
        /// Holds the shared manager once built; until then it stays null and the next
        /// ResourceManager read creates it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Internal and empty, since all members are static and instances would hold nothing.
        /// </summary>
        internal ExpressionTemplateText()
        {
        }

        /// <summary>
        /// Created only while the field is null. The base name must match the embedded manifest
        /// name without .resources, and the assembly must be the one embedding that table;
        /// otherwise every lookup throws MissingManifestResourceException.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates.ExpressionTemplateText", typeof(ExpressionTemplateText).Assembly);

        /// <summary>
        /// Null means GetString uses the thread's CurrentUICulture; for de-AT the lookup tries
        /// de-AT, then de, then the neutral table.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property quotes its key as a literal, so the key, not the property name, must match
        /// the resource entry, and a missing key returns null.
        /// </summary>
        public static string Label_AbbreviatedName => ResourceManager.GetString("Label_AbbreviatedName", Culture);
        public static string Label_AdvancedOptions => ResourceManager.GetString("Label_AdvancedOptions", Culture);
        public static string Label_CalculationOrder => ResourceManager.GetString("Label_CalculationOrder", Culture);
        public static string Label_CalculationOrderOptional => ResourceManager.GetString("Label_CalculationOrderOptional", Culture);
        public static string Label_CurrentMember => ResourceManager.GetString("Label_CurrentMember", Culture);
        public static string Label_DefaultField => ResourceManager.GetString("Label_DefaultField", Culture);
        public static string Label_DefaultValue => ResourceManager.GetString("Label_DefaultValue", Culture);
        public static string Label_Expressions => ResourceManager.GetString("Label_Expressions", Culture);
        public static string Label_FieldType => ResourceManager.GetString("Label_FieldType", Culture);
        public static string Label_Fields => ResourceManager.GetString("Label_Fields", Culture);
        public static string Label_Hierarchy => ResourceManager.GetString("Label_Hierarchy", Culture);
        public static string Label_Name => ResourceManager.GetString("Label_Name", Culture);
        /// <summary>
        /// Comes from this class's own table, separate from DashboardText's entry with the same
        /// name.
        /// </summary>
        public static string Label_None => ResourceManager.GetString("Label_None", Culture);
        public static string Label_OppositeAxisReference => ResourceManager.GetString("Label_OppositeAxisReference", Culture);
        public static string Label_ReferenceOrder => ResourceManager.GetString("Label_ReferenceOrder", Culture);
        public static string Label_Remove => ResourceManager.GetString("Label_Remove", Culture);
        public static string Label_SelectExpression => ResourceManager.GetString("Label_SelectExpression", Culture);
        public static string Label_TemplateFunctions => ResourceManager.GetString("Label_TemplateFunctions", Culture);
        public static string Label_TimeHierarchy => ResourceManager.GetString("Label_TimeHierarchy", Culture);
        public static string Label_Type => ResourceManager.GetString("Label_Type", Culture);
        public static string Label_WithExpression => ResourceManager.GetString("Label_WithExpression", Culture);
        /// <summary>
        /// A Message_ text and its ...Title counterpart are separate keys looked up independently;
        /// a dialog that shows both performs two lookups, and either may fall back on its own.
        /// </summary>
        public static string MessageTitle_CannotSave => ResourceManager.GetString("MessageTitle_CannotSave", Culture);
        public static string Message_ConfirmFieldDelete => ResourceManager.GetString("Message_ConfirmFieldDelete", Culture);
        public static string Message_ConfirmFieldDeleteTitle => ResourceManager.GetString("Message_ConfirmFieldDeleteTitle", Culture);
        /// <summary>
        /// A caller that formats this text with string.Format gets ArgumentNullException if the
        /// lookup returned null, and FormatException if a translation uses a {n} index beyond the
        /// arguments supplied.
        /// </summary>
        public static string Message_ConfirmReplaceText => ResourceManager.GetString("Message_ConfirmReplaceText", Culture);
        public static string Message_ConfirmReplaceTitle => ResourceManager.GetString("Message_ConfirmReplaceTitle", Culture);
        public static string Message_InvalidDefaultValue => ResourceManager.GetString("Message_InvalidDefaultValue", Culture);
        public static string Message_InvalidKey => ResourceManager.GetString("Message_InvalidKey", Culture);
        public static string Message_InvalidKeyTitle => ResourceManager.GetString("Message_InvalidKeyTitle", Culture);
        public static string Message_InvalidReferenceOrder => ResourceManager.GetString("Message_InvalidReferenceOrder", Culture);
        public static string Message_MissingInputs => ResourceManager.GetString("Message_MissingInputs", Culture);
        public static string Message_MissingInputsTitle => ResourceManager.GetString("Message_MissingInputsTitle", Culture);
        public static string Message_UseMeasuresDimension => ResourceManager.GetString("Message_UseMeasuresDimension", Culture);
        /// <summary>
        /// Each preset has a name key and a _Desc key; they are read separately, so a translation
        /// can supply one without the other.
        /// </summary>
        public static string PresetCalculationOrder_Aggregation => ResourceManager.GetString("PresetCalculationOrder_Aggregation", Culture);
        public static string PresetCalculationOrder_Aggregation_Desc => ResourceManager.GetString("PresetCalculationOrder_Aggregation_Desc", Culture);
        public static string PresetCalculationOrder_PostAggregation => ResourceManager.GetString("PresetCalculationOrder_PostAggregation", Culture);
        public static string PresetCalculationOrder_PostAggregation_Desc => ResourceManager.GetString("PresetCalculationOrder_PostAggregation_Desc", Culture);
        public static string PresetCalculationOrder_PreAggregation => ResourceManager.GetString("PresetCalculationOrder_PreAggregation", Culture);
        public static string PresetCalculationOrder_PreAggregation_Desc => ResourceManager.GetString("PresetCalculationOrder_PreAggregation_Desc", Culture);
        /// <summary>
        /// Last lookup here; a new text needs both a resource entry and a property quoting its
        /// exact key.
        /// </summary>
        public static string ToolTip_CalculationOrder => ResourceManager.GetString("ToolTip_CalculationOrder", Culture);
    }
}
