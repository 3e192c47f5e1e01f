/*
 * Exposes node connection statuses and clears active nodes.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Helpers.WebFarm;

public interface IWebFarmHealthCheckService
{
    IEnumerable<ConnectionStatus> NodeStates { get; }
    void ClearActiveNodes();
}
