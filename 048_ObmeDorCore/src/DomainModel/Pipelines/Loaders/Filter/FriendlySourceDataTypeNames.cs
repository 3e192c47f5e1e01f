/*
 * Exposes localized display names for source data types as static properties. Each property looks
 * up the resource key of the same name through one shared ResourceManager in the optional Culture.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    /// <summary>
    /// The names a filter's validation messages give the source data types (text class; reads the ResourceManager names
    /// ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter.FriendlySourceDataTypeNames, shipped as FriendlySourceDataTypeNames.resx).
    /// Written from FriendlySourceDataTypeNameProvider, its one reader.
    /// </summary>
    public class FriendlySourceDataTypeNames
    {
        /// <summary>
        /// Created on first use of ResourceManager and reused after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal FriendlySourceDataTypeNames()
        {
        }

        /// <summary>
        /// The base name and the assembly together decide where resources are searched; lookups
        /// find nothing unless both match the embedded resource.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter.FriendlySourceDataTypeNames", typeof(FriendlySourceDataTypeNames).Assembly);

        /// <summary>
        /// When left null, GetString uses the thread's current UI culture; setting it changes the
        /// result of every property.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each access does a fresh lookup, and a key missing from the resources gives null rather
        /// than an exception.
        /// </summary>
        public static string Text => ResourceManager.GetString("Text", Culture);
        public static string DateTime => ResourceManager.GetString("DateTime", Culture);
        public static string Date => ResourceManager.GetString("Date", Culture);
        public static string Binary => ResourceManager.GetString("Binary", Culture);
        public static string Boolean => ResourceManager.GetString("Boolean", Culture);
        public static string Guid => ResourceManager.GetString("Guid", Culture);
        public static string Float => ResourceManager.GetString("Float", Culture);
        public static string Double => ResourceManager.GetString("Double", Culture);
        public static string Decimal => ResourceManager.GetString("Decimal", Culture);
        public static string Integer => ResourceManager.GetString("Integer", Culture);
        public static string Long => ResourceManager.GetString("Long", Culture);
    }
}
