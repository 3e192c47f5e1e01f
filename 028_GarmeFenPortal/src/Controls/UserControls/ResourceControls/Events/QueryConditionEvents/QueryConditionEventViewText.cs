namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.QueryConditionEvents
{
    /// <summary>
    /// Texts of the query condition event view and its summary, read from the embedded QueryConditionEventViewText resources (manifest name GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.QueryConditionEvents.QueryConditionEventViewText.resources;
    /// plainest form: the names the code reads, in English, with {0}.. where the callers format them).
    /// </summary>
    public class QueryConditionEventViewText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal QueryConditionEventViewText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.QueryConditionEvents.QueryConditionEventViewText", typeof(QueryConditionEventViewText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_ComparisonOperator => ResourceManager.GetString("Label_ComparisonOperator", Culture);
        public static string Label_LeftFormula => ResourceManager.GetString("Label_LeftFormula", Culture);
        public static string Label_RightFormula => ResourceManager.GetString("Label_RightFormula", Culture);
    }
}
