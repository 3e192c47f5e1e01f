/*
 * Six log levels from Verbose to Fatal, valued 0 to 5 in declaration order, so numeric comparisons
 * rank them in this order.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Diagnostics
{
    [TypeScriptEnum("Pelvazo")]
    public enum LogEventLevel
    {
        Verbose,

        Debug,

        Information,

        Warning,
        
        Error,

        Fatal
    }
}
