/*
 * Give the names and descriptions of the warehouse's system indexes as static properties, each
 * read by its own key from one shared ResourceManager that is created on first use.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    /// <summary>
    /// Names and descriptions of the indexes the warehouse creates on pipeline tables (text class; reads the ResourceManager names ObmeDor.Core.DomainModel.Pipelines.Indexes.SystemIndexText, shipped as SystemIndexText.resx).
    /// </summary>
    public class SystemIndexText
    {
        /// <summary>
        /// Filled by the first ResourceManager read, then reused.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Only static members are used, so the internal constructor keeps other assemblies from
        /// creating instances.
        /// </summary>
        internal SystemIndexText()
        {
        }

        /// <summary>
        /// The base name and this type's assembly together locate the resources; a wrong base name
        /// makes every lookup fail.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.Indexes.SystemIndexText", typeof(SystemIndexText).Assembly);

        /// <summary>
        /// A null Culture makes lookups fall back to the current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string DateBoundaryUtcIndexDesc => ResourceManager.GetString("DateBoundaryUtcIndexDesc", Culture);
        /// <summary>
        /// Each index has a Name key and a Desc key, and both keys match their property names
        /// exactly; GetString returns null for a key that is missing.
        /// </summary>
        public static string HistoryLookupIndexName => ResourceManager.GetString("HistoryLookupIndexName", Culture);
        public static string HistoryLookupIndexDesc => ResourceManager.GetString("HistoryLookupIndexDesc", Culture);
        public static string SourceDeletesIndexName => ResourceManager.GetString("SourceDeletesIndexName", Culture);
        public static string SourceDeletesIndexDesc => ResourceManager.GetString("SourceDeletesIndexDesc", Culture);
        public static string SourceIncrementalIndexName => ResourceManager.GetString("SourceIncrementalIndexName", Culture);
        public static string SourceIncrementalIndexDesc => ResourceManager.GetString("SourceIncrementalIndexDesc", Culture);
        public static string WarehouseCreatedTimeIndexName => ResourceManager.GetString("WarehouseCreatedTimeIndexName", Culture);
        public static string WarehouseCreatedTimeIndexDesc => ResourceManager.GetString("WarehouseCreatedTimeIndexDesc", Culture);
        public static string WarehouseModifiedTimeIndexName => ResourceManager.GetString("WarehouseModifiedTimeIndexName", Culture);
        public static string WarehouseModifiedTimeIndexDesc => ResourceManager.GetString("WarehouseModifiedTimeIndexDesc", Culture);
    }
}
