using System;

namespace GarmeFen.Core.Telemetry
{
    /// <summary>
    /// A timed call to a dependency (e.g. an MDX query); disposing it tracks the call with its duration and whether
    /// it succeeded (<see cref="Result"/>, set by the caller when the call went well).
    /// </summary>
    public interface ITelemetryClientTrackDependencyContext : IDisposable
    {
        bool Result { get; set; }
    }
}
