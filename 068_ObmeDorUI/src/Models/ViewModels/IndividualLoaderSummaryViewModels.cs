/*
 * Two loader summaries. Query loaders on a data source reuse the data source base and add only
 * their own type, and warehouse query loaders carry just their type.
 */
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models.ViewModels
{
	public class FromDataSourceQueryLoaderSummaryViewModel : FromDataSourceLoaderSummaryViewModel
	{
		public FromDataSourceQueryLoaderSummaryViewModel(FromDataSourceLoaderInfo loaderInfo)
			: base(loaderInfo)
		{
		}

		public override LoaderType LoaderType => LoaderType.FromDataSourceQueryLoader;
	}

	public class FromWarehouseQueryLoaderSummaryViewModel : ILoaderSummaryViewModel
	{
		public LoaderType LoaderType => LoaderType.FromWarehouseQueryLoader;
	}
}
