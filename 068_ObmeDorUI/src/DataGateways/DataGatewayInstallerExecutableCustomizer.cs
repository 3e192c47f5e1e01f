/*
 * Writes the settings a data gateway installer needs into the signed installer executable as one
 * JSON string. The file is changed in place. The settings are the MSI codes, the gateway's
 * identity and token, the router address and the Seq logging endpoint and key.
 */
using System.IO;
 using Newtonsoft.Json;
 using GarmeFen.Core.Settings.New;
 using Pelvazo.DataGateway.Setup.Customization;
 using Pelvazo.Primitives;
 using Pelvazo.Web.Core.WebFarm;
 
 namespace ObmeDor.UI.DataGateways;
 
 public class DataGatewayInstallerExecutableCustomizer : IDataGatewayInstallerExecutableCustomizer
 {
     private readonly ISignedExecutablePayloadInjector _injector;
     private readonly IRouterConnectionInfoProvider _routerConnectionInfoProvider;
     private readonly SeqUrl _seqUrl;
     private readonly SeqApiKey _seqApiKey;
 
     public DataGatewayInstallerExecutableCustomizer(ISignedExecutablePayloadInjector injector, 
         IRouterConnectionInfoProvider routerConnectionInfoProvider,
         SeqUrl seqUrl, SeqApiKey seqApiKey)
     {
         _injector = injector;
         _routerConnectionInfoProvider = routerConnectionInfoProvider;
         _seqUrl = seqUrl;
         _seqApiKey = seqApiKey;
     }
     
     public void Customize(FileInfo sourceInstaller, SanitizedDataGateway dataGateway, DataGatewayMsiInfo msiInfo)
     {
         // The product name is built from the gateway's name. For a gateway named "Plant A" the
         // result is "Data Gateway - Plant A".
         var configuration = new DataGatewayInstallerConfiguration
         {
             PackageCode = msiInfo.PackageCode,
             ProductCode = msiInfo.ProductCode,
             UpgradeCode = msiInfo.UpgradeCode,
             GatewayId = (Guid) dataGateway.Id,
             GatewayToken = dataGateway.Token,
             ProductName = $"Data Gateway - {dataGateway.Name}",
             ServerUri = _routerConnectionInfoProvider.RouterUri.ToString(),
             SeqUri = _seqUrl.Value,
             SeqApiKey = _seqApiKey.Value
         };
     
         // The same path is passed as both source and target, so the given installer file is
         // overwritten.
         _injector.InjectString(sourceInstaller.FullName, JsonConvert.SerializeObject(configuration), sourceInstaller.FullName);
     }
 }
