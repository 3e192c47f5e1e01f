/*
 * Loader summary for date settings loaders; alongside its loader type it passes on only whether
 * the global date filter is enabled.
 */
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models.ViewModels
{
	[UsedInTypeScript]
	public class FromDateSettingsLoaderSummaryViewModel : ILoaderSummaryViewModel
	{
		FromDateSettingsLoaderInfo loaderInfo;

		public FromDateSettingsLoaderSummaryViewModel(FromDateSettingsLoaderInfo loaderInfo)
		{
			this.loaderInfo = loaderInfo;
		}

		public bool HasGlobalDateFilterEnabled => loaderInfo.HasGlobalDateFilterEnabled;

		public LoaderType LoaderType => LoaderType.FromDateSettingsLoader;
	}
}
