using System.CodeDom.Compiler;
using Pelvazo.Localization;

namespace Pelvazo.Time.Formatting.TimeFormatter
{
    /// <summary>
    /// Used to get properly localized copy of a resource
    /// This code file is tightly coupled with the underlying resource file.  Changes in the underlying resource file are not effect here until "customtool" is run on that resx file.  In Visual Studio, that means clicking on File => Properties => CustomTool in the resx file.
    /// </summary>
    [GeneratedCode("GenerateResxStrings.tt", "1.0")]
	public static class TimeText
	{
		private static IResourceManager _resourceManager;

		/// <summary>
		///  This is the strongly typed IResourceManger for this resource.
		/// </summary>
		public static IResourceManager ResourceManager => _resourceManager ?? (_resourceManager = ResourceManagerProvider.GetResourceManager("Pelvazo.Time.Formatting.TimeFormatter.TimeText", typeof (TimeText).Assembly));

	    /// <summary>
        /// , (,)
        /// embed the , hole into your string.  As a best practice you should call string Format on this text
        /// One to two sentences explaining   to the user
        /// </summary>
        public static string CommonDelimiter
        {
            get { return ResourceManager.GetString("CommonDelimiter"); }
        }
        /// <summary>
        /// {0} days (4 days)
        /// embed the {0} hole into your string.  As a best practice you should call string Format on this text
        /// One to two sentences explaining 4 days to the user
        /// </summary>
        public static string Days_Plural
        {
            get { return ResourceManager.GetString("Days_Plural"); }
        }
        /// <summary>
        /// {0} day (1 day)
        /// embed the {0} hole into your string.  As a best practice you should call string Format on this text
        /// 
        /// </summary>
        public static string Days_Singular
        {
            get { return ResourceManager.GetString("Days_Singular"); }
        }
        public static string FinalDelimiter
        {
            get { return ResourceManager.GetString("FinalDelimiter"); }
        }
        /// <summary>
        /// {0} hours (12 hours)
        /// embed the {0} hole into your string.  As a best practice you should call string Format on this text
        /// One to two sentences explaining 12 hours to the user
        /// </summary>
        public static string Hours_Plural
        {
            get { return ResourceManager.GetString("Hours_Plural"); }
        }
        /// <summary>
        /// {0} hour (1 hour)
        /// embed the {0} hole into your string.  As a best practice you should call string Format on this text
        /// One to two sentences explaining 1 hour to the user
        /// </summary>
        public static string Hours_Singular
        {
            get { return ResourceManager.GetString("Hours_Singular"); }
        }
        /// <summary>
        /// {0} minues (15 minutes)
        /// embed the {0} hole into your string.  As a best practice you should call string Format on this text
        /// One to two sentences explaining 15 minutes to the user
        /// </summary>
        public static string Minutes_Plural
        {
            get { return ResourceManager.GetString("Minutes_Plural"); }
        }
        /// <summary>
        /// {0} minute (1 minute)
        /// embed the {0} hole into your string.  As a best practice you should call string Format on this text
        /// One to two sentences explaining 1 minute to the user
        /// </summary>
        public static string Minutes_Singular
        {
            get { return ResourceManager.GetString("Minutes_Singular"); }
        }
        /// <summary>
        /// {0} seconds (45 seconds)
        /// embed the {0} hole into your string.  As a best practice you should call string Format on this text
        /// One to two sentences explaining 45 seconds to the user
        /// </summary>
        public static string Seconds_Plural
        {
            get { return ResourceManager.GetString("Seconds_Plural"); }
        }
        /// <summary>
        /// {0} second (1 second)
        /// embed the {0} hole into your string.  As a best practice you should call string Format on this text
        /// One to two sentences explaining 1 second to the user
        /// </summary>
        public static string Seconds_Singular
        {
            get { return ResourceManager.GetString("Seconds_Singular"); }
        }
	}
}
