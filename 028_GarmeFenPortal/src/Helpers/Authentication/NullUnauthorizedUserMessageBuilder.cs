/*
 * Implements IUnauthorizedUserMessageBuilder by always returning null instead of a message.
 */
namespace GarmeFen.Portal.Helpers.Authentication
{
	public class NullUnauthorizedUserMessageBuilder : IUnauthorizedUserMessageBuilder
	{
		#region IUnauthorizedUserMessageBuilder Members

		public string Build()
		{
			return null;
		}

		#endregion
	}
}
