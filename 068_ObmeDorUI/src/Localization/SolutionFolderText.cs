/*
 * Gives the solution folder pages their localized strings, each static property reading one key
 * from a resource manager that is created on first use and shared by the whole class.
 */
using Pelvazo.Localization;

namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Resource class containing strings to be used on the page(s) for solution folders.
    /// </summary>
    public static class SolutionFolderText
    {
        private static IResourceManager _resourceManager;

        public static IResourceManager ResourceManager
        {
            // Uses its own resource set name, so keys here resolve separately from MergeText's,
            // even where a key such as Description_Placeholder appears in both.
            get { return _resourceManager ?? (_resourceManager = ResourceManagerProvider.GetResourceManager("ObmeDor.UI.Localization.SolutionFolderText", typeof(SolutionFolderText).Assembly)); }
        }
        /// <summary>
        /// Every property performs its lookup on each read; the returned string is not stored in
        /// this class.
        /// </summary>
        public static string AddModel 
        {
            get { return ResourceManager.GetString("AddModel"); }
        }
        public static string Description_Placeholder 
        {
            get { return ResourceManager.GetString("Description_Placeholder"); }
        }
        public static string ModelCodeColumn 
        {
            get { return ResourceManager.GetString("ModelCodeColumn"); }
        }
        public static string ModelDatabaseNameColumn 
        {
            get { return ResourceManager.GetString("ModelDatabaseNameColumn"); }
        }
        public static string ModelNameColumn 
        {
            get { return ResourceManager.GetString("ModelNameColumn"); }
        }
        public static string ModelSection
        {
            get { return ResourceManager.GetString("ModelSection"); }
        }
        public static string PublishedSolutionFolder 
        {
            get { return ResourceManager.GetString("PublishedSolutionFolder"); }
        }
        public static string SolutionFolder 
        {
            get { return ResourceManager.GetString("SolutionFolder"); }
        }
    }
}
