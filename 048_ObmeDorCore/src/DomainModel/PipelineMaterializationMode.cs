/*
 * Lists the materialization choices for a pipeline; Auto is the first member, so it is the enum's
 * default (zero) value.
 */
namespace ObmeDor.Core.DomainModel;

public enum PipelineMaterializationMode
{
    Auto,
    View,
    Table,
    OptimizedForReporting,
    TrackChanges,
    Lookup,
}
