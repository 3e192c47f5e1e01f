/*
 * Stores a solution folder's time zone id, which defaults to the machine's local zone when none is
 * given.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;

namespace ObmeDor.UI.Resources
{
    [NoAutomaticRegistration]
    public partial class SolutionFolderState : ISolutionFolderState
    {
        public SolutionFolderState()
            : this(new BclTimeZoneId(System.TimeZoneInfo.Local.Id))
        {}

        public SolutionFolderState(BclTimeZoneId timeZoneId) => TimeZoneId = timeZoneId;
        
        public BclTimeZoneId TimeZoneId { get; set; }
    }
}
