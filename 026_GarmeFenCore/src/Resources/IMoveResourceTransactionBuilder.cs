/*
 * Contract producing IMoveResourceTransaction instances; callers build one, then call its
 * MoveResources.
 */
namespace GarmeFen.Core.Resources
{
	public interface IMoveResourceTransactionBuilder
	{
		IMoveResourceTransaction Build();
	}
}
