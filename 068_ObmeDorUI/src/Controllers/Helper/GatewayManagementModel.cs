/*
 * Transfer shapes for the gateway management page. GatewayManagementModel is the page model filled
 * by DataGatewaysViewModelBuilder.ManagementModel. It holds one GatewayModel per gateway, whose
 * Initial fields keep the status as it was when the model was built. GatewayStatusModel carries
 * the same status fields without that prefix, plus an optional error. GatewayDebugModel holds a
 * gateway's token and version.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models;

namespace ObmeDor.UI.Controllers.Helper
{
    using System;

    [UsedInTypeScript]
    public class GatewayManagementModel
    {
        public IEnumerable<GatewayModel> Gateways { get; set; }
        public IEnumerable<GatewayDataSourceViewModel> DataSources { get; set; }
        public IEnumerable<ResourceReferenceViewModel> Models { get; set; }
        public IEnumerable<string> Warnings { get; set; }
        public string RouterUrl { get; set; }
        public bool AllowInsecureRouterUrl { get; set; }
    }

    [UsedInTypeScript]
    public class GatewayModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        public string InitialMachineName { get; set; }
        public bool InitialIsConnected { get; set; }
        public DateTime? InitialLastConnected { get; set; }
        /// <summary>
        /// Nullable, so an unknown compatibility can be stored as null instead of false.
        /// </summary>
        public bool? InitialIsCompatibleVersion { get; set; }
        public bool? InitialCanVersionConnect { get; set; }
        public bool InitialShowMultipleMachineWarning { get; set; }
        public IEnumerable<string> InitialSeenMachineNames { get; set; }
    }

    [UsedInTypeScript]
    public class GatewayStatusModel
    {
        public Guid Id { get; set; }
        public string MachineName { get; set; }
        public bool IsConnected { get; set; }
        public DateTime? LastConnected { get; set; }

        /// <summary>
        /// May be null, so read it only after a null check.
        /// </summary>
        [CanBeNull]
        public string Error { get; set; }
        public bool? IsCompatibleVersion { get; set; }
        public bool? CanVersionConnect { get; set; }
        public bool ShowMultipleMachineWarning { get; set; }
        public IEnumerable<string> SeenMachineNames { get; set; }
    }

    [UsedInTypeScript]
    public class GatewayDebugModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Null when the gateway has no API version, as GatewayDebugInfo maps it.
        /// </summary>
        [CanBeNull]
        public string Version { get; set; }
    }
}
