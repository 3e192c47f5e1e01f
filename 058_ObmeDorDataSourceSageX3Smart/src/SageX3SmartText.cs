// The connector's text class (its .resx holds the names read in the tree).
namespace ObmeDor.DataSource.SageX3.Smart
{
    public class SageX3SmartText
    {
        /// <summary>
        /// Built lazily by ResourceManager on first use and reused for every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal SageX3SmartText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.DataSource.SageX3.Smart.SageX3SmartText", typeof(SageX3SmartText).Assembly);

        /// <summary>
        /// Passed to every lookup; when it is null, GetString uses the current thread's UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Looked up again on each read, so a change to Culture applies to later reads; a missing
        /// key yields null.
        /// </summary>
        public static string FinancialDimensions_Heading => ResourceManager.GetString("FinancialDimensions_Heading", Culture);

        public static string SelectedFinancialDimensions => ResourceManager.GetString("SelectedFinancialDimensions", Culture);

        public static string FinancialDimensions_Description => ResourceManager.GetString("FinancialDimensions_Description", Culture);
    }
}
