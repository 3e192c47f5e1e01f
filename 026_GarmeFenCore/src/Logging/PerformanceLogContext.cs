/*
 * Labels performance log entries as memory, CPU or background task related.
 */
namespace GarmeFen.Core.Logging;

public enum PerformanceLogContext
{
    Memory,
    CPU,
    BackgroundTasks
}
