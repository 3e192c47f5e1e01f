/*
 * Holds the values for one customized installer. GatewayId is written plainly into the config file
 * and in braced upper case into the GATEWAYID property.
 */
using System;

namespace Pelvazo.DataGateway.Setup.Customization
{
    public class DataGatewayInstallerConfiguration
    {
        public Guid GatewayId;
        public string GatewayToken;
        public string ProductName;
        public Guid PackageCode;
        public Guid ProductCode;
        public Guid UpgradeCode;
        public string ServerUri;
        public string SeqUri;
        public string SeqApiKey;
    }
}
