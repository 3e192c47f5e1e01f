/*
 * Holds map configuration as an API key field and a list of themes. The Default factory builds a
 * fresh instance with an empty custom key and six themes, the first taken from MapTheme.Default.
 */
using System;

namespace GarmeFen.Core.Settings
{
    public class MapSettings
    {
        /// <summary>
        /// A shared static value; CustomApiKey is a separate per-instance field, and the Default
        /// factory leaves it empty.
        /// </summary>
        public static readonly string DefaultApiKey = "YOUR_MAPBOX_ACCESS_TOKEN";

        public String CustomApiKey;
        public MapTheme[] Themes;

        /// <summary>
        /// Builds new objects on every read, so callers can change the result without affecting
        /// later reads.
        /// </summary>
        public static MapSettings Default
        {
            get
            {
                // Each theme has a fixed Guid, so a theme keeps the same Id across every call,
                // while its name comes from the localized CoreSettingsText resources.
                return new MapSettings
                {
                    CustomApiKey = String.Empty,
                    Themes = new[]
                    {
                        MapTheme.Default,
                        new MapTheme
                        {
                            Id = new Guid("56869e99-b2a8-4ed2-9a70-9a5beba33034"),
                            StyleUrl = "mapbox://styles/examplemaps/ckg645wln1mnf19lonoowraay",
                            Name = CoreSettingsText.MapTheme_Satellite,
                        },
                        new MapTheme
                        {
                            Id = new Guid("2db35ac3-3c15-4a08-8e23-73025d0bf585"),
                            StyleUrl = "mapbox://styles/examplemaps/ckg640rm54b7a19p0qr4gxi6q",
                            Name = CoreSettingsText.MapTheme_Light,
                        },
                        new MapTheme
                        {
                            Id = new Guid("e7eb0ca5-3ff2-4752-a767-398eec696200"),
                            StyleUrl = "mapbox://styles/examplemaps/ckg642w9p35ha19o036a38zh2",
                            Name = CoreSettingsText.MapTheme_LightNoLabels,
                        },
                        new MapTheme
                        {
                            Id = new Guid("51cae739-0314-4f6b-8522-e51e7fb96bf6"),
                            StyleUrl = "mapbox://styles/examplemaps/ckg7dct4c00ff19pi46lmgp9q",
                            Name = CoreSettingsText.MapTheme_Dark,
                        },
                        new MapTheme
                        {
                            Id = new Guid("13875ab1-a86a-47de-adf1-1d815c1af012"),
                            StyleUrl = "mapbox://styles/examplemaps/ckg7dhe2909lj19o6tqirj0ht",
                            Name = CoreSettingsText.MapTheme_DarkNoLabels,
                        }
                    }
                };
            }
        }
    }
}
