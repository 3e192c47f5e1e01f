/*
 * Validation-error outcome of an options lookup; it carries no message or other detail.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
	[UsedInTypeScript]
	public class RemoteCallValidationErrorViewModel : IDynamicOptionsResultViewModel
	{
		public DynamicOptionsResultType Result => DynamicOptionsResultType.ValidationError;
	}
}
