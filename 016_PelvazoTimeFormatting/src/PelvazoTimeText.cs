using System.CodeDom.Compiler;
using Pelvazo.Localization;

namespace Pelvazo.Time.Formatting
{
    /// <summary>
    /// Used to get properly localized copy of a resource
    /// This code file is tightly coupled with the underlying resource file.  Changes in the underlying resource file are not effect here until "customtool" is run on that resx file.  In Visual Studio, that means clicking on File => Properties => CustomTool in the resx file.
    /// </summary>
    [GeneratedCode("GenerateResxStrings.tt", "1.0")]
	public static class PelvazoTimeText
	{
		private static IResourceManager _resourceManager;

		/// <summary>
		///  This is the strongly typed IResourceManger for this resource.
		/// </summary>
		public static IResourceManager ResourceManager => _resourceManager ?? (_resourceManager = ResourceManagerProvider.GetResourceManager("Pelvazo.Time.Formatting.PelvazoTimeText", typeof (PelvazoTimeText).Assembly));

	    /// <summary>
        /// The {0} (today)
        /// embed the {0} hole into your string.  As a best practice you should call string Format on this text
        /// One to two sentences explaining today to the user
        /// </summary>
        public static string DateTimeUtils_TodayFormat
        {
            get { return ResourceManager.GetString("DateTimeUtils_TodayFormat"); }
        }
        /// <summary>
        /// Yesterday+{0} (yesterday)
        /// embed the {0} hole into your string.  As a best practice you should call string Format on this text
        /// One to two sentences explaining yesterday to the user
        /// </summary>
        public static string DateTimeUtils_YesterdayFormat
        {
            get { return ResourceManager.GetString("DateTimeUtils_YesterdayFormat"); }
        }
        /// <summary>
        /// Invalid Date/Time format
        /// 
        /// </summary>
        public static string Error_InvalidDateTimeFormat
        {
            get { return ResourceManager.GetString("Error_InvalidDateTimeFormat"); }
        }
	}
}
