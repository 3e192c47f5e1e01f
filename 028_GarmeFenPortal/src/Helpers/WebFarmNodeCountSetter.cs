/*
 * Records in the machine information how many web farm nodes are known, or null when web farm mode
 * is off.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GalveDor.Core.Licensing;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IMachineInformationPartSetter) })]
    public class WebFarmNodeCountSetter : IMachineInformationPartSetter
    {
        private readonly IWebFarmNodesProvider _webFarmNodesProvider;
        private readonly WebFarmEnabled _webFarmEnabled;

        public WebFarmNodeCountSetter(IWebFarmNodesProvider webFarmNodesProvider, WebFarmEnabled webFarmEnabled)
        {
            _webFarmNodesProvider = webFarmNodesProvider;
            _webFarmEnabled = webFarmEnabled;
        }

        public void Set(MachineInformation machineInformation)
        {
            // The cast to int? lets both branches share a nullable type; the nodes are enumerated
            // and counted on each Set call.
            machineInformation.WebFarmNodeCount = _webFarmEnabled.Value ? (int?)_webFarmNodesProvider.KnownNodes.Count() : null;
        }
    }
}
