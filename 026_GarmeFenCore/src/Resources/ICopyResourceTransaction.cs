/*
 * Copies a disconnected resource set into a destination using one ConflictResolution.
 */
namespace GarmeFen.Core.Resources
{
	public interface ICopyResourceTransaction 
	{
		CopyResourceResult Process(DisconnectedResourceSet resourceSet, Resource destination, ConflictResolution pasteOption);
	}
}
