/*
 * Its log text names the status, and its user text comes from ToMessage.
 */
using Pelvazo.Exceptions;

namespace GarmeFen.Core.Resources
{
	public class ResourceNameValidationException : LocalizedException
	{
		public ResourceNameValidationException(NameValidateStatus status)
			: base($"Invalid resource name (Status:{status})", status.ToMessage())
		{
		}
	}
}
