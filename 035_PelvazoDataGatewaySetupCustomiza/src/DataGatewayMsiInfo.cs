/*
 * Derives names tied to the source package from its product name. For example, "My Gateway" gives
 * the cabinet "My_Gateway.cab" and the install folder "My Gateway", beside a fixed config file
 * name.
 */
namespace Pelvazo.DataGateway.Setup.Customization
{
    public class DataGatewayMsiInfo
    {
        public DataGatewayMsiInfo(string productName)
        {
            CabName = productName.Replace(" ", "_");
            InstallDirectory = productName;
        }

        public string CabName { get; }
        public string CabFileName => CabName + ".cab";
        public string ConfigFileName => "DataGateway.Service.exe.config";
        public string InstallDirectory { get; }
    }
}
