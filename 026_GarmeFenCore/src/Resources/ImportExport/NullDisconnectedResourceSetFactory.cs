/*
 * Ignores the supplied bytes and returns a new, empty-constructed DisconnectedResourceSet on every
 * call.
 */
namespace GarmeFen.Core.Resources.ImportExport
{
	public class NullDisconnectedResourceSetFactory : IDisconnectedResourceSetFactory
	{
		public DisconnectedResourceSet Create( byte[] data )
		{
			return new DisconnectedResourceSet();
		}
	}
}
