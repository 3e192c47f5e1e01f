/*
 * Loader summary for data entry loaders; it carries only its loader type and no settings.
 */
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Loader;

namespace ObmeDor.UI.Models.ViewModels
{
	[UsedInTypeScript]
	public class FromDataEntryLoaderSummaryViewModel : ILoaderSummaryViewModel
	{
		public LoaderType LoaderType => LoaderType.FromDataEntryLoader;
	}
}
