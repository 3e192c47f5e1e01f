/*
 * Maps a service name to a TabularService with exact, case-sensitive matching. "ModelServer" is an
 * alias for PowerBi, and any other string, such as "powerbi" or null, throws
 * NotSupportedException.
 */
using System;
using Pelvazo.Text;

namespace ObmeDor.UI.Controllers
{
    public static class TabularServiceSerialization
    {
        public static TabularService Parse(string service)
        {
            return service switch
            {
                nameof(TabularService.PowerBi) => TabularService.PowerBi,
                "ModelServer" => TabularService.PowerBi,
                nameof(TabularService.AAS) => TabularService.AAS,
                nameof(TabularService.AzureSql) => TabularService.AzureSql,
                _ => throw new NotSupportedException()
            };
        }
    }
}
