/*
 * Declares a void step that customizes an installer FileInfo using the gateway and its msi info.
 */
using System.IO;

namespace ObmeDor.UI.DataGateways;

public interface IDataGatewayInstallerExecutableCustomizer
{
    void Customize(FileInfo sourceInstaller, SanitizedDataGateway dataGateway, DataGatewayMsiInfo msiInfo);
}
