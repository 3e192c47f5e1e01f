/*
 * Repository of server statuses keyed by machine name: update a server's connection statuses, list
 * servers, or remove one.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers.WebFarm;

public interface IWebFarmStatusRepository
{
    void Update(string serverMachineName, IReadOnlyCollection<ConnectionStatus> statuses);
    IReadOnlyCollection<ServerStatus> Servers { get; }
    void Remove(string serverMachineName);
}
