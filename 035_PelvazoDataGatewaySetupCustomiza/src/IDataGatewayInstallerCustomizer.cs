/*
 * Customizes a source MSI, using a working folder for unpacked files and new cabinets.
 */
using System.IO;

namespace Pelvazo.DataGateway.Setup.Customization
{
    public interface IDataGatewayInstallerCustomizer
    {
        void Customize(FileInfo sourceMsi, string workingFolder, DataGatewayInstallerConfiguration installerConfiguration);
    }
}
