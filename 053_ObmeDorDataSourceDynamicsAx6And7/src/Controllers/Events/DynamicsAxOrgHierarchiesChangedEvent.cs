/*
 * Client event with no data, sent after organisation hierarchies are refreshed.
 */
using Pelvazo.Web.Core.Api;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Controllers.Events
{
    public class DynamicsAxOrgHierarchiesChangedEvent : IClientEvent
    {
    }
}
