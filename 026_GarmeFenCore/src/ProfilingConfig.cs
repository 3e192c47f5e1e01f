namespace GarmeFen.Core;

/// <summary>
/// The settings a profiling run is made with, built by the portal's profiler config factory and
/// handed to each profiler as it is prepared and attached.
/// </summary>
public class ProfilingConfig
{
}
