using Newtonsoft.Json;

namespace Pelvazo.Web.Core.Licensing
{
    /// <summary>
    /// One licence restriction shown to the client (e.g. designers in use against the limit), in
    /// the camel-case JSON names <see cref="ClientLicenseInfo"/> uses.
    /// </summary>
    public class ClientLicenseRestrictionInfo
    {
        [JsonProperty("restrictionType")]
        public string RestrictionType { get; set; }

        [JsonProperty("details")]
        public string Details { get; set; }

        [JsonProperty("tooltip")]
        public string Tooltip { get; set; }
    }
}
