/*
 * Three kinds of profiling; Performance is the default value.
 */
namespace GarmeFen.Portal.Profiling
{
	public enum ProfilingType
	{
		Performance,
		Memory,
		Timeline
	}
}
