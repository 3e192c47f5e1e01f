/*
 * Error outcome of an options lookup; it carries a message, and its Result is fixed to Error.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
	[UsedInTypeScript]
	public class DynamicOptionsErrorResultViewModel : IDynamicOptionsResultViewModel
	{
		public DynamicOptionsErrorResultViewModel(string errorMessage)
		{
			ErrorMessage = errorMessage;
		}

		public DynamicOptionsResultType Result => DynamicOptionsResultType.Error;
		public string ErrorMessage { get; }
	}
}
