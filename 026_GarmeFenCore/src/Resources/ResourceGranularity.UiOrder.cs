namespace GarmeFen.Core.Resources
{
	//Must stay in specifc order to work with UI
	public enum ResourceGranularity
    {
        Component = 0,
        Report = 1,
        Container = 2,
        Default = 3, // must always be last
    }
}
