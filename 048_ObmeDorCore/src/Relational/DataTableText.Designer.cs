namespace ObmeDor.Core.Relational
{
    /// <summary>
    /// Texts of the data table classes (text class; reads the ResourceManager names
    /// ObmeDor.Core.Relational.DataTableText).
    /// </summary>
    public class DataTableText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal DataTableText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.Relational.DataTableText", typeof(DataTableText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        /// <summary>The message of a column looked up by a name the schema doesn't have ({0}: the name).</summary>
        public static string DataTableSchema_ColumnNotFound => ResourceManager.GetString("DataTableSchema_ColumnNotFound", resourceCulture);
    }
}
