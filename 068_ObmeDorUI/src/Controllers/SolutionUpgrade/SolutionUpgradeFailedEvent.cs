/*
 * Client event carrying no data, so its type alone is the signal.
 */
#nullable enable
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

[UsedInTypeScript]
public class SolutionUpgradeFailedEvent : IClientEvent
{

}
