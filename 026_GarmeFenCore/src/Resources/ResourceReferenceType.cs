namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// Says where the referenced resource lives: persisted, embedded, in memory, or system.
	/// </summary>
	public enum ResourceReferenceType
	{
		Persisted,
		Embedded,
		Memory,
		System,
		Null,
		Local
	}
}
