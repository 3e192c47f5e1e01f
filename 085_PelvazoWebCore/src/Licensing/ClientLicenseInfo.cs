using System.Collections.Generic;
using Newtonsoft.Json;
using Pelvazo.Utilities;

namespace Pelvazo.Web.Core.Licensing
{
    /// <summary>
    /// Licence details sent to the client, serialized with camel-case JSON names.
    /// </summary>
    public class ClientLicenseInfo
    {
        public ClientLicenseInfo(IReadOnlyList<ClientLicenseRestrictionInfo> restrictions, string failureDetail)
        {
            Restrictions = restrictions;
            FailureDetail = failureDetail;
        }

        [JsonProperty("licenseRestrictions")]
        public IReadOnlyList<ClientLicenseRestrictionInfo> Restrictions { get; }
        
        /// <summary>
        /// Explains why the licence check failed.
        /// </summary>
        [JsonProperty("failureDetail")]
        public string FailureDetail { get; }
    }
}
