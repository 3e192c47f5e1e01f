using Pelvazo.Localization;

namespace ObmeDor.Core.Persistence
{
    /// <summary>
    /// Display names of the data types (text class; reads the ResourceManager names).
    /// </summary>
    public static class DataTypeNames
    {
        private static IResourceManager _resourceManager;

        public static IResourceManager ResourceManager => _resourceManager ?? (_resourceManager = ResourceManagerProvider.GetResourceManager("ObmeDor.Core.Persistence.DataTypeNames", typeof(DataTypeNames).Assembly));

        public static string Binary => ResourceManager.GetString("Binary");

        public static string Boolean => ResourceManager.GetString("Boolean");

        public static string Date => ResourceManager.GetString("Date");

        public static string DateTime => ResourceManager.GetString("DateTime");

        public static string DateTimeWithTimeZone => ResourceManager.GetString("DateTimeWithTimeZone");

        public static string FriendlyNameWithConfiguration => ResourceManager.GetString("FriendlyNameWithConfiguration");

        public static string Integer => ResourceManager.GetString("Integer");

        public static string Numeric => ResourceManager.GetString("Numeric");

        public static string Picklist => ResourceManager.GetString("Picklist");

        public static string String => ResourceManager.GetString("String");
    }
}
