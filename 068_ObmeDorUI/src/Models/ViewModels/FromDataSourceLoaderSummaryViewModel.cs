/*
 * Base class for loader summaries backed by a data source. It passes the data source id, name and
 * both filter flags from the loader info on to the client. Subclasses supply the loader type and
 * any extra fields.
 */
using ObmeDor.UI.Models.Pipeline;
using System;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models.ViewModels
{
	[UsedInTypeScript]
	public abstract class FromDataSourceLoaderSummaryViewModel : ILoaderSummaryViewModel
	{
		FromDataSourceLoaderInfo loaderInfo;

		public abstract LoaderType LoaderType { get; }

		protected FromDataSourceLoaderSummaryViewModel(FromDataSourceLoaderInfo loaderInfo)
		{
			this.loaderInfo = loaderInfo;
		}

		public Guid DataSourceId => loaderInfo.DataSourceId;

		public string DataSourceName => loaderInfo.DataSourceName;

		public bool HasCustomSourceFilters => loaderInfo.HasCustomSourceFilters;

		public bool HasGlobalDateFilterEnabled => loaderInfo.HasGlobalDateFilterEnabled;
	}
}
