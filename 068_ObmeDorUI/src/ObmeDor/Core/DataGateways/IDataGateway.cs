/*
 * Gateway client contract: a fixed id, token and optional installation id; a settable name,
 * upgrade code, SemanticVersion version and API version, and connection state with last connection
 * time. Machine members give the last and all machine names and a multiple-machine warning flag,
 * with methods to record a machine name and installation id and to clear that warning.
 */
using System;
using System.Collections.Generic;
using NuGet;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DataGateways {
    /// <summary>
    /// Client (worker/machine) representation.
    /// </summary>
    public interface IDataGateway {
        DataGatewayId Id { get; }
        string Token { get; }
        string Name { get; set; }
        Guid UpgradeCode { get; set; }
        SemanticVersion Version { get; set; }
        SemanticVersion ApiVersion { get; set; }
        bool IsConnected { get; set; }
        DateTime? LastConnected { get; set; }
        Guid? InstallationId { get; }
        string LastConnectedMachineName { get; }
        IEnumerable<string> MachineNames { get; }
        bool ShowMultipleMachineWarning { get; }

        void UpdateMachineInformation(string machineName, Guid installationId);
        void ClearMultipleMachineWarning();
    }
}
