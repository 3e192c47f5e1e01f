using System;
using Serilog;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using GarmeFen.Portal.Controls.Settings;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Licensing;

namespace GarmeFen.Portal.Helpers.Admin
{
    public class AdminApiLicensePresenter : IAdminApiLicensePresenter
    {
        private readonly ILicenseService _licenseService;
        private readonly IClientLicenseInfoBuilder _clientLicenseInfoBuilder;
        private readonly ILicenseUpdater _licenseUpdater;

        /// <summary>
        /// Initializes a new instance of the AdminApiLicensePresenter class.
        /// </summary>
        /// <param name="licenseService">The license service to use to get licenses.</param>
        /// <param name="clientLicenseInfoBuilder">The admin license builder to use.</param>
        public AdminApiLicensePresenter(ILicenseService licenseService, IClientLicenseInfoBuilder clientLicenseInfoBuilder, ILicenseUpdater licenseUpdater)
        {
            _licenseService = licenseService;
            _clientLicenseInfoBuilder = clientLicenseInfoBuilder;
            _licenseUpdater = licenseUpdater;
        }

        /** Get the license info to display in the control
         @param clientGuid The client id for the license.
         @returns The license info.
         */
        public ClientLicenseInfo GetLicenseInfoForNew(Guid clientGuid)
        {
            try
            {
                // This access point reports zero users and data sources and no exceeded limits, so
                // the built info reflects the license alone rather than current usage.
                var db = new NewDatabaseAccessPoint();
                // The license is read under the system user context rather than the calling
                // user's.
                using (new SystemUserContext())
                {
                    var license = _licenseService.GetLicense(clientGuid, db);

                    return _clientLicenseInfoBuilder.Build(db, license);
                }
            }
            catch (Exception ex)
            {
                // Any failure is returned as an error message in the info instead of being thrown,
                // so the caller can still display something.
                return new ClientLicenseInfo { Error = SettingsText.Message_UnknownErrorDownloadingLicense.FormatWith(ex.Message)};
            }
        }


        /// <summary>
        /// Downloads and applies the licence; throws LicenseInvalidException when the update fails,
        /// unless ignoreLicenseError is set.
        /// </summary>
        public void SetLicense(Guid clientGuid, bool ignoreLicenseError)
        {

            // The null runner makes a single attempt without retries.
            var licenseUpdateResult = _licenseUpdater.UpdateLicenseSafe(new Pelvazo.Utilities.NullRetryableOperationRunner(), clientGuid);
            if (ignoreLicenseError)
            {
                // With ignoreLicenseError set, a failed update is returned from silently and the
                // result is not checked.
                return;
            }
            if (!licenseUpdateResult.LicenseUpdated)
            {
                throw new LicenseInvalidException(licenseUpdateResult.FailureDetails);
            }
        }
    }
}
