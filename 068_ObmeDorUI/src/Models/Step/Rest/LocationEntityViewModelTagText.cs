/*
 * Exposes the location tag display texts. Each property fetches its string by key from one
 * ResourceManager, which the class creates lazily and shares. All of them use the same optional
 * Culture. The order of the properties has no effect on the lookups.
 */
namespace ObmeDor.UI.Models.Step.Rest
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(LocationEntityViewModelTagText))], read from the embedded LocationEntityViewModelTagText resources
    /// (manifest name ObmeDor.UI.Models.Step.Rest.LocationEntityViewModelTagText.resources) under "EnumName_Value".
    /// </summary>
    public class LocationEntityViewModelTagText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal LocationEntityViewModelTagText()
        {
        }

        /// <summary>
        /// The manager is built once, on the first read of any of the seven texts, and is reused
        /// afterwards.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.Step.Rest.LocationEntityViewModelTagText", typeof(LocationEntityViewModelTagText).Assembly);

        /// <summary>
        /// Null means the current UI culture of the calling thread decides which localized resource
        /// set is read. A value set here applies to every property below.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property rereads its string by key, so the result is never cached. A key missing
        /// from all resource sets gives null.
        /// </summary>
        public static string LocationEntityViewModelTag_Structural => ResourceManager.GetString("LocationEntityViewModelTag_Structural", Culture);
        public static string LocationEntityViewModelTag_Geological => ResourceManager.GetString("LocationEntityViewModelTag_Geological", Culture);
        /// <summary>
        /// The key is used exactly as written and must match the resource entry's name character
        /// for character.
        /// </summary>
        public static string LocationEntityViewModelTag_GPE => ResourceManager.GetString("LocationEntityViewModelTag_GPE", Culture);
        public static string LocationEntityViewModelTag_City => ResourceManager.GetString("LocationEntityViewModelTag_City", Culture);
        public static string LocationEntityViewModelTag_State => ResourceManager.GetString("LocationEntityViewModelTag_State", Culture);
        public static string LocationEntityViewModelTag_CountryRegion => ResourceManager.GetString("LocationEntityViewModelTag_CountryRegion", Culture);
        public static string LocationEntityViewModelTag_Continent => ResourceManager.GetString("LocationEntityViewModelTag_Continent", Culture);
    }
}
