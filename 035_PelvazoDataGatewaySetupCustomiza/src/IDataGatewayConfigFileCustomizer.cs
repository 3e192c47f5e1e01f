/*
 * Edits a loaded config document in memory from installer settings, and the caller saves it.
 */
using System.Xml.Linq;

namespace Pelvazo.DataGateway.Setup.Customization
{
    public interface IDataGatewayConfigFileCustomizer
    {
        void Customize(XDocument document, DataGatewayInstallerConfiguration installerConfiguration);
    }
}
