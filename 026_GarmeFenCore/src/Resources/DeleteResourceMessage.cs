/*
 * Holds a title and message text, set once by the constructor and read-only outside.
 */
namespace GarmeFen.Core.Resources
{
	public class DeleteResourceMessage
	{
		public DeleteResourceMessage(string title, string message)
		{
			Title = title;
			Message = message;
		}

		public string Title { get; private set; }

		public string Message { get; private set; }
	}
}
