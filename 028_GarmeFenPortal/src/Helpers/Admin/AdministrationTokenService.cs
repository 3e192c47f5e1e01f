/*
 * Issues and checks one shared administration token that lives in system settings. IssueNewToken
 * keeps the stored token while it is still valid. Otherwise it writes a fresh GUID with an expiry
 * 30 minutes ahead. IsValid compares a candidate with the stored value and expiry, so both methods
 * read the same two settings.
 */
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Settings.New;
using Pelvazo.Time;

namespace GarmeFen.Portal.Helpers.Admin
{
    [SingleInstance(As = new[] { typeof(IAdministrationTokenService) })]
    public class AdministrationTokenService : IAdministrationTokenService
    {
        private readonly IClock clock;
        private readonly ILogger logger;
        private readonly ISystemSettingsStore settingsStore;
        private readonly AdministrationToken administrationToken;
        private readonly AdministrationTokenExpiry administrationTokenExpiry;

        public AdministrationTokenService(
            IClock clock, 
            ILogger logger, 
            ISystemSettingsStore settingsStore, 
            AdministrationToken administrationToken, 
            AdministrationTokenExpiry administrationTokenExpiry)
        {
            this.clock = clock;
            this.logger = logger;
            this.settingsStore = settingsStore;
            this.administrationToken = administrationToken;
            this.administrationTokenExpiry = administrationTokenExpiry;
        }

        public string IssueNewToken()
        {
            // A valid token comes back unchanged and its expiry is not extended: if it was issued
            // at time T, every call before T+30 minutes returns the same value.
            if (!IsValid(administrationToken.Value))
            {
                settingsStore.ChangeSettings(w =>
                {
                    SettingWriter.Set(w, administrationToken, System.Guid.NewGuid().ToString());
                    SettingWriter.Set(w, administrationTokenExpiry, clock.UtcNow.AddMinutes(30));
                });

                logger.Warning("New administration token generated");
            }

            return administrationToken.Value;
        }

        public bool IsValid(string token)
        {
            // Expiry is strict, so at exactly T+30 minutes the token no longer validates.
            return token != null
                && token == administrationToken.Value
                && administrationTokenExpiry.Value > clock.UtcNow;
        }
    }
}
