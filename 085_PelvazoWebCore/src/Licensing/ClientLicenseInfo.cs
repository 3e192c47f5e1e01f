/*
 * License status for the client, serialized with the camelCase names set by the JsonProperty
 * attributes; it is built either whole from restrictions and a failure detail, or empty and then
 * filled member by member.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelvazo.Utilities;

namespace Pelvazo.Web.Core.Licensing
{
    public class ClientLicenseInfo
    {
        public ClientLicenseInfo(IReadOnlyList<ClientLicenseRestrictionInfo> restrictions, string failureDetail)
        {
            Restrictions = restrictions;
            FailureDetail = failureDetail;
        }

        /// <summary>
        /// For the builders, which fill the status members below one by one.
        /// </summary>
        public ClientLicenseInfo()
        {
        }

        [JsonProperty("exists")]
        public bool Exists { get; set; }

        [JsonProperty("isLicensed")]
        public bool IsLicensed { get; set; }

        [JsonProperty("isLicensedForGuestUser")]
        public bool IsLicensedForGuestUser { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonProperty("failureReason")]
        public string FailureReason { get; set; }

        [JsonProperty("licenseKey")]
        public Guid LicenseKey { get; set; }

        /// <summary>
        /// The constructor takes a list, but any read-only collection can be set later.
        /// </summary>
        [JsonProperty("licenseRestrictions")]
        public IReadOnlyCollection<ClientLicenseRestrictionInfo> Restrictions { get; set; }
        
        /// <summary>
        /// Get-only, so only the two-argument constructor sets it; objects built with the
        /// parameterless one keep null here.
        /// </summary>
        [JsonProperty("failureDetail")]
        public string FailureDetail { get; }
    }
}
