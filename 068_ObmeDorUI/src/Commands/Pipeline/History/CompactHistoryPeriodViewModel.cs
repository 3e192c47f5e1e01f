/*
 * Period granularity, day or month, for compacting history; marked for TypeScript.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Commands.Pipeline.History {
    [TypeScriptEnum("ObmeDor.UI.Commands.Pipeline.History")]
    public enum CompactHistoryPeriodViewModel {
        Day,
        Month
    }
}
