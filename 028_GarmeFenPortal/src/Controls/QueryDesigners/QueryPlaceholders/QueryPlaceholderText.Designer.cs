namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders
{
    /// <summary>
    /// Texts of the query designer placeholders (drop errors, disabled placeholders), read from the embedded QueryPlaceholderText resources (manifest name
    /// GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderText.resources).
    /// </summary>
    public class QueryPlaceholderText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal QueryPlaceholderText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderText", typeof(QueryPlaceholderText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Error_CalculatedColumnsMustBeMeasuresDimensionality => ResourceManager.GetString("Error_CalculatedColumnsMustBeMeasuresDimensionality", Culture);
        public static string Error_ConnectionMismatch => ResourceManager.GetString("Error_ConnectionMismatch", Culture);
        public static string Error_DisabledBasePlaceholder_NoCubeconnection => ResourceManager.GetString("Error_DisabledBasePlaceholder_NoCubeconnection", Culture);
        public static string Error_DisabledPlaceholder => ResourceManager.GetString("Error_DisabledPlaceholder", Culture);
        public static string Error_DrillThroughColumnFunctionsMustBeNumeric => ResourceManager.GetString("Error_DrillThroughColumnFunctionsMustBeNumeric", Culture);
        public static string Error_DrillThroughColumnsOnlySupportMeasuresAttributesAndLevels => ResourceManager.GetString("Error_DrillThroughColumnsOnlySupportMeasuresAttributesAndLevels", Culture);
        public static string Error_NamedSetColumnsMustBeMeasuresDimensionality => ResourceManager.GetString("Error_NamedSetColumnsMustBeMeasuresDimensionality", Culture);
        public static string Error_NoChart => ResourceManager.GetString("Error_NoChart", Culture);
    }
}
