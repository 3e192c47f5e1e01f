/*
 * Represents a gateway that records which machines have connected with it and flags when a
 * different installation shows up. A new gateway gets a fresh id and a caller-supplied token,
 * while a stored one is rebuilt through the full constructor. UpdateMachineInformation records
 * each connection and can raise the warning flag. The flag stays set until
 * ClearMultipleMachineWarning resets it and trims the machine list to the last machine.
 */
using System;
using System.Collections.Generic;
using NuGet;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DataGateways
{
    public class DataGateway : IDataGateway
    {
        /// <summary>
        /// Machine names seen so far; a name reported more than once is stored once.
        /// </summary>
        private readonly HashSet<string> _machineNames = new HashSet<string>();
        public DataGateway(string name, string token)
        {
            Id = DataGatewayId.New();
            Name = name;
            Token = token;
            // A new gateway's upgrade code starts as its own id value.
            UpgradeCode = Id;
        }

        public DataGateway(
            DataGatewayId id,
            string name,
            string token,
            Guid upgradeCode,
            Guid? installationId,
            bool showMultipleMachineWarning,
            IEnumerable<string> machineNames,
            string lastMachineName)
        {
            Id = id;
            Name = name;
            Token = token;
            UpgradeCode = upgradeCode;
            InstallationId = installationId;
            ShowMultipleMachineWarning = showMultipleMachineWarning;
            LastConnectedMachineName = lastMachineName;
            _machineNames.AddRange(machineNames); 
        }

        public DataGatewayId Id { get; }

        public string Name { get; set; }

        public string Token { get; }

        public Guid UpgradeCode { get; set; }

        public IEnumerable<string> MachineNames => _machineNames;

        public string LastConnectedMachineName { get; private set; }

        public Guid? InstallationId { get; private set; }

        public void UpdateMachineInformation(string machineName, Guid installationId)
        {
            if (!ShowMultipleMachineWarning)
            {
                // The flag latches and is not recomputed once true. Example: installation A
                // connects, then B connects, so HasValue is true and A differs from B, which sets
                // the flag; a later return to A leaves it set. The first connection never sets it
                // because InstallationId is still null.
                ShowMultipleMachineWarning = InstallationId.HasValue && InstallationId != installationId;
            }

            _machineNames.Add(machineName);
            LastConnectedMachineName = machineName;
            InstallationId = installationId;
        }

        public bool ShowMultipleMachineWarning { get; private set; }
        /// <summary>
        /// Forgets every machine except the last one connected, if there is one. InstallationId is
        /// kept, so only a later connection from a different installation sets the flag again.
        /// </summary>
        public void ClearMultipleMachineWarning()
        {
            _machineNames.Clear();
            if (LastConnectedMachineName != null)
            {
                _machineNames.Add(LastConnectedMachineName);
            }

            ShowMultipleMachineWarning = false;
        }

        public bool IsConnected { get; set; }
        
        public DateTime? LastConnected { get; set; }
        public global::NuGet.SemanticVersion ApiVersion { get; set; }
        public global::NuGet.SemanticVersion Version { get; set; }
    }
}
