/*
 * A localized clipboard exception that passes advancedErrorMessage to the base constructor as both
 * its second and third arguments.
 */
using Pelvazo.Exceptions;

namespace GarmeFen.Core.Resources
{
	public class InvalidClipboardOperationException: LocalizedException
	{
		public InvalidClipboardOperationException(string logMessage, string advancedErrorMessage)
			: base(logMessage, advancedErrorMessage, advancedErrorMessage)
		{
		}
	}
}
