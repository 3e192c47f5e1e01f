/*
 * Callee registered on each gateway's realm. It receives start and stop calls from the gateway and
 * saves them on that gateway's record. Each instance is bound to one gateway id, so calls on a
 * realm update only the matching gateway.
 */
using System.Threading.Tasks;
using Serilog;
using Pelvazo.DataGateway.Api;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataGateways.Proxies;

public class DataGatewayStatusNotifier : IDataGatewayStatusNotifier
{
    private readonly IGlobalDataGatewayRepository _gatewayRepository;
    private readonly ILogger _logger;
    private readonly DataGatewayId _gatewayId;

    public DataGatewayStatusNotifier(
        IGlobalDataGatewayRepository gatewayRepository,
        ILogger logger,
        DataGatewayId gatewayId)
    {
        _gatewayRepository = gatewayRepository;
        _logger = logger;
        _gatewayId = gatewayId;
    }

    public Task Started(string machineName, Guid installationId)
    {
        _logger.ForContext("MachineName", machineName).ForContext("InstallationId", installationId).Information("Gateway {GatewayId} has started", _gatewayId.Value);
        // Reads the record, updates the machine name, installation id and connected flag, then
        // writes it back. The work is synchronous, so a completed task is returned.
        var gateway = _gatewayRepository.Get(_gatewayId, CancellationToken.None);
        gateway.UpdateMachineInformation(machineName, installationId);
        gateway.IsConnected = true;
        _gatewayRepository.Update(gateway, CancellationToken.None);
        return Task.CompletedTask;
    }

    public Task Stopped(string machineName, Guid installationId)
    {
        _logger.ForContext("MachineName", machineName).ForContext("InstallationId", installationId).Information("Gateway {GatewayId} has stopped", _gatewayId.Value);
        // Mirrors Started, but marks the gateway as disconnected.
        var gateway = _gatewayRepository.Get(_gatewayId, CancellationToken.None);
        gateway.UpdateMachineInformation(machineName, installationId);
        gateway.IsConnected = false;
        _gatewayRepository.Update(gateway, CancellationToken.None);
        return Task.CompletedTask;
    }
}
