/*
 * Holds a snapshot's state string, which is set only at construction.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Snapshots;

public class Snapshot : ISnapshot
{
	public Snapshot(string state)
	{
		State = state;
	}

	public string State { get; private set; }
}
