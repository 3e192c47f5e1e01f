/*
 * Exposes the localized strings for the merge pages as static properties, each reading one fixed
 * key through a single shared resource manager. The manager is created on the first read of any
 * property and reused afterwards, so callers need no setup or call order.
 */
using Pelvazo.Localization;

namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Resource class containing strings to be used on the page(s) for Semantic Merges.
    /// </summary>
    public static class MergeText
    {
        /// <summary>
        /// Null until ResourceManager is first read; afterwards it holds the manager that every
        /// lookup in this class goes through.
        /// </summary>
        private static IResourceManager _resourceManager;

        public static IResourceManager ResourceManager
        {
            // If the field is already set it is returned as is; otherwise the provider is asked
            // for the manager of the named resource set in this class's own assembly, and that
            // manager is stored before being returned.
            get { return _resourceManager ?? (_resourceManager = ResourceManagerProvider.GetResourceManager("ObmeDor.UI.Localization.MergeText", typeof(MergeText).Assembly)); }
        }
        /// <summary>
        /// Each key matches its property name exactly, and the lookup runs on every read rather
        /// than being cached here.
        /// </summary>
        public static string AddPipeline 
        {
            get { return ResourceManager.GetString("AddPipeline"); }
        }
        public static string AddColumn 
        {
            get { return ResourceManager.GetString("AddColumn"); }
        }
        public static string AdditionalPipelines 
        {
            get { return ResourceManager.GetString("AdditionalPipelines"); }
        }
        public static string ColumnMappingMissing 
        {
            get { return ResourceManager.GetString("ColumnMappingMissing"); }
        }
        public static string ColumnsTab 
        {
            get { return ResourceManager.GetString("ColumnsTab"); }
        }
        public static string DefaultResourceName 
        {
            get { return ResourceManager.GetString("DefaultResourceName"); }
        }
        public static string DeleteAdditionalPipeline 
        {
            get { return ResourceManager.GetString("DeleteAdditionalPipeline"); }
        }
        public static string DeletePrimaryColumn 
        {
            get { return ResourceManager.GetString("DeletePrimaryColumn"); }
        }
        public static string Description_Placeholder 
        {
            get { return ResourceManager.GetString("Description_Placeholder"); }
        }
        public static string MappedColumnMappings 
        {
            get { return ResourceManager.GetString("MappedColumnMappings"); }
        }
        public static string Merge 
        {
            get { return ResourceManager.GetString("Merge"); }
        }
        public static string MergeColumnMappings 
        {
            get { return ResourceManager.GetString("MergeColumnMappings"); }
        }
        public static string PipelinesTab 
        {
            get { return ResourceManager.GetString("PipelinesTab"); }
        }
        public static string PrimaryColumn 
        {
            get { return ResourceManager.GetString("PrimaryColumn"); }
        }
    }
}
