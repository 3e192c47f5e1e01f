/*
 * Abstract base of the filter tree, giving each node, clause or group, a Guid id.
 */
namespace ObmeDor.SerializationModel
{
	public abstract class SFilterNode
	{
		public Guid Id { get; set; }
	}
}
