/*
 * Overwrites the value attribute of matching appSettings add entries in a config document for six
 * fixed keys, taking each value from the installer settings. The installer customizer calls it on
 * the config file it unpacks from the cabinet.
 */
using System.Linq;
using System.Xml.Linq;

namespace Pelvazo.DataGateway.Setup.Customization
{
    public class DataGatewayConfigFileCustomizer : IDataGatewayConfigFileCustomizer
    {
        public void Customize(XDocument document, DataGatewayInstallerConfiguration installerConfiguration)
        {
            SetAppSetting("GatewayId", installerConfiguration.GatewayId.ToString(), document);
            SetAppSetting("GatewayToken", installerConfiguration.GatewayToken, document);
            SetAppSetting("ServiceName", installerConfiguration.ProductName + " Service", document);
            SetAppSetting("Server", installerConfiguration.ServerUri, document);
            SetAppSetting("SeqUrl", installerConfiguration.SeqUri, document);
            SetAppSetting("SeqApiKey", installerConfiguration.SeqApiKey, document);
        }

        private static void SetAppSetting(string key, string value, XDocument document)
        {
            // Requires the root to have an appSettings child and every add element to carry a key
            // attribute. Only the first add with an equal key changes, and a key that is absent
            // leaves the document as it was instead of adding an entry.
            var appSetting = document.Root.Element("appSettings").Elements("add").
                FirstOrDefault(e => e.Attribute("key").Value == key);
                
            if (appSetting != null)
            {
                appSetting.Attribute("value").Value = value;   
            }
        }
    }
}
