using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using NuGet;
using GarmeFen.Core.Persistence.Sql;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using DataGateway = GarmeFen.Core.Persistence.Sql.DataGateway;

namespace ObmeDor.UI.DataGateways
{
    [SingleInstance(As = new[] {typeof(IDataGatewayConverter)})]
    public class DataGatewayConverter : IDataGatewayConverter
    {
        public IDataGateway ToDomainModel(DataGateway sqlGateway)
        {
            if (sqlGateway is null) throw new ArgumentNullException(nameof(sqlGateway));

            // The column holds JSON in the shape of SMachineConnectionInformation, which
            // UpdateSerializationModel also writes, so the two methods must agree on that shape.
            var gatewayInformation = sqlGateway.ConnectionInformation.PelvazoFromCleanJson<SMachineConnectionInformation>();

            return new Core.DataGateways.DataGateway(new DataGatewayId(sqlGateway.Id),
                sqlGateway.Name, sqlGateway.Token, sqlGateway.UpgradeCode, sqlGateway.InstallationId, sqlGateway.ShowMultipleMachineWarning,
                gatewayInformation.MachineNames, sqlGateway.MachineName)
            {
                IsConnected = sqlGateway.IsConnected,
                LastConnected = SpecifyKind(sqlGateway.LastConnected, DateTimeKind.Utc),
                ApiVersion = sqlGateway.ApiVersion is not null ? SemanticVersion.Parse(sqlGateway.ApiVersion) : null,
                Version = sqlGateway.Version is not null ? SemanticVersion.Parse(sqlGateway.Version) : null
            };
        }

        // Relabels the kind without shifting the clock value: a stored 10:00 with kind Unspecified
        // comes back as 10:00 Utc, and null stays null.
        private static DateTime? SpecifyKind(DateTime? dateTime, DateTimeKind dateTimeKind)
        {
            return dateTime is null ? null : DateTime.SpecifyKind(dateTime.Value, dateTimeKind);
        }

        public void UpdateSerializationModel(DataGateway sqlGateway, IDataGateway gateway)
        {
            if (sqlGateway is null) throw new ArgumentNullException(nameof(sqlGateway));
            if (gateway is null) throw new ArgumentNullException(nameof(gateway));

            var machineConnectionInformation = new SMachineConnectionInformation
            {
                MachineNames = gateway.MachineNames.ToList()
            }.PelvazoToCleanJson();

            // Id, Token and UpgradeCode are not written here, so those columns keep their stored
            // values.
            sqlGateway.Name = gateway.Name;
            sqlGateway.IsConnected = gateway.IsConnected;
            sqlGateway.LastConnected = gateway.LastConnected;
            sqlGateway.MachineName = gateway.LastConnectedMachineName;
            sqlGateway.ConnectionInformation = machineConnectionInformation;
            sqlGateway.ApiVersion = gateway.ApiVersion?.ToString();
            sqlGateway.Version = gateway.Version?.ToString();
            sqlGateway.ShowMultipleMachineWarning = gateway.ShowMultipleMachineWarning;
            sqlGateway.InstallationId = gateway.InstallationId;
        }

        private class SMachineConnectionInformation
        {
            public List<string> MachineNames { get; set; }
        }

    }
}
