// The connector's text class (its .resx holds the names read in the tree).
namespace ObmeDor.DataSource.DynamicsAx7.Smart
{
    public class DynamicsAx7SmartText
    {
        /// <summary>
        /// Created on first access through ResourceManager and reused after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal DynamicsAx7SmartText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.DataSource.DynamicsAx7.Smart.DynamicsAx7SmartText", typeof(DynamicsAx7SmartText).Assembly);

        /// <summary>
        /// When this is null, lookups use the current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Looked up on every read, so a change to Culture takes effect on the next access.
        /// </summary>
        public static string Step_AddKeyColumns => ResourceManager.GetString("Step_AddKeyColumns", Culture);
    }
}
