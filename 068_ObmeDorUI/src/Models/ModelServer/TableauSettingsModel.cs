/*
 * Settings data shaped for TypeScript: a server type, four text fields marked as possibly null,
 * and a PasswordIsDirty flag.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.ModelServer
{
    [UsedInTypeScript]
    public class TableauSettingsModel
    {
        public TableauServerType Type { get; set; }
        [CanBeNull]
        public string Server { get; set; }
        [CanBeNull]
        public string Username { get; set; }
        [CanBeNull]
        public string Password { get; set; }
        [CanBeNull]
        public string SiteName { get; set; }

        public bool PasswordIsDirty { get; set; }
    }
}
