/*
 * Holds a settable time zone id for solution folder state.
 */
using GarmeFen.Core;

namespace ObmeDor.UI.Resources
{
    public interface ISolutionFolderState
    {
        BclTimeZoneId TimeZoneId { get; set; }
    }
}
