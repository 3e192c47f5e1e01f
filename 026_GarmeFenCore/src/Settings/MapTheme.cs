/*
 * Describes one map theme by Id, style URL and display name; Default returns a new instance on
 * each read, with a fixed Id and a localized name.
 */
using System;

namespace GarmeFen.Core.Settings
{
    public class MapTheme
    {
        public Guid Id;
        public String StyleUrl;
        public String Name;

        public static MapTheme Default
        {
            get
            {
                return new MapTheme
                {
                    Id = new Guid("2eb9e484-6ed8-4568-8cfc-4d501f912f37"),
                    StyleUrl = "mapbox://styles/examplemaps/ckg63abii0onu18k22dkd0slx",
                    Name = CoreSettingsText.MapTheme_Default
                };
            }
        }
    }
}
