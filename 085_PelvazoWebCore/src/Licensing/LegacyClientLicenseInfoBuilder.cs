/*
 * Builds the client-facing license summary for a legacy license by asking a separate collaborator
 * for each answer: the validator for overall licensing, the feature tester for guest read access,
 * the failure renderer for the error text, and the restriction renderer for the listed
 * restrictions. The cloud setting is read twice. The first read passes its negated value to the
 * validator. The second decides whether restrictions the renderer hides in the cloud are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using GalveDor.Core.Licensing;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Licensing;
using Pelvazo.Licensing.LicenseRestrictions;

namespace Pelvazo.Web.Core.Licensing
{
    public class LegacyClientLicenseInfoBuilder : ILegacyClientLicenseInfoBuilder
    {
        private readonly ILicensedFeaturesTester _licensedFeaturesTester;
        private readonly IRestrictionRenderer _restrictionRenderer;
        private readonly ILicenseFailureDetailsRenderer _licenseFailureDetailsRenderer;
        private readonly IIsInCloudSetting _isInCloud;
        private readonly ClientGuid _clientGuid;
        private readonly ILicenseValidator _licenseValidator;

        public LegacyClientLicenseInfoBuilder(ILicensedFeaturesTester licensedFeaturesTester,
            IRestrictionRenderer restrictionRenderer, ILicenseFailureDetailsRenderer licenseFailureDetailsRenderer, IIsInCloudSetting isInCloud,
            ClientGuid clientGuid, ILicenseValidator licenseValidator)
        {
            _licensedFeaturesTester = licensedFeaturesTester;
            _restrictionRenderer = restrictionRenderer;
            _licenseFailureDetailsRenderer = licenseFailureDetailsRenderer;
            _isInCloud = isInCloud;
            _clientGuid = clientGuid;
            _licenseValidator = licenseValidator;
        }

        public ClientLicenseInfo Build(IAccessPoint accessPoint, LegacyLicenseWrapper licenseWrapper)
        {
            // Exists is always true on this path because a legacy wrapper was supplied. LicenseKey
            // carries the client GUID value, not anything read from the license.
            return new ClientLicenseInfo
            {
                Exists = true,
                IsLicensed = _licenseValidator.IsLicensed(licenseWrapper, !_isInCloud.Value, accessPoint),
                IsLicensedForGuestUser = _licensedFeaturesTester.IsLicensed(TenantPermissionAction.Read, licenseWrapper),
                Error = _licenseFailureDetailsRenderer.BuildDetailedFailureMessage(licenseWrapper, accessPoint),
                FailureReason = licenseWrapper.FailureReason,
                Restrictions = GetRestrictions(licenseWrapper.License, accessPoint),
                LicenseKey = _clientGuid.Value,
            };
        }

        /// <summary>
        /// Two filters run in order. Invisible restrictions are removed first. Then, only when
        /// running in the cloud, any restriction the renderer marks as hidden in the cloud is
        /// removed. Each remaining restriction becomes one entry. Its Details holds the
        /// HTML-formatted text and its Tooltip holds the plain details, both rendered for the given
        /// access point.
        /// </summary>
        private List<ClientLicenseRestrictionInfo> GetRestrictions(IPelvazoLicense license, IAccessPoint accessPoint)
        {
            var list = license.Restrictions
                .Where(r => !(r is IInvisibleRestriction))
                .ToList();

            if (_isInCloud.Value)
            {
                list = list.Where(r => !_restrictionRenderer.HideInCloud(r))
                    .ToList();
            }

            return list.Select(r => new ClientLicenseRestrictionInfo
            {
                RestrictionType = r.Title,
                Details = _restrictionRenderer.HtmlFormattedDetails(r, accessPoint),
                Tooltip = _restrictionRenderer.Details(r, accessPoint)

            })
            .ToList();
        }
    }
}
