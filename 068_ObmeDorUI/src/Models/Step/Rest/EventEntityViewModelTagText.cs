/*
 * Gives the display texts of the event tags through properties that all share one lazily built
 * ResourceManager and one optional culture, with nothing to initialise first.
 */
namespace ObmeDor.UI.Models.Step.Rest
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(EventEntityViewModelTagText))], read from the embedded EventEntityViewModelTagText resources
    /// (manifest name ObmeDor.UI.Models.Step.Rest.EventEntityViewModelTagText.resources) under "EnumName_Value".
    /// </summary>
    public class EventEntityViewModelTagText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal EventEntityViewModelTagText()
        {
        }

        /// <summary>
        /// Created on the first text read, then shared by all three tag properties.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.Step.Rest.EventEntityViewModelTagText", typeof(EventEntityViewModelTagText).Assembly);

        /// <summary>
        /// A null Culture leaves the choice to the current UI culture of the reading thread.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// The text is looked up on every read and never stored, so it follows the culture in
        /// effect at that moment.
        /// </summary>
        public static string EventEntityViewModelTag_SocialEvent => ResourceManager.GetString("EventEntityViewModelTag_SocialEvent", Culture);
        public static string EventEntityViewModelTag_CulturalEvent => ResourceManager.GetString("EventEntityViewModelTag_CulturalEvent", Culture);
        public static string EventEntityViewModelTag_NaturalEvent => ResourceManager.GetString("EventEntityViewModelTag_NaturalEvent", Culture);
    }
}
