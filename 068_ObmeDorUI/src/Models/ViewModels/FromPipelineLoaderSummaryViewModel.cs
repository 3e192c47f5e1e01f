/*
 * Loader summary for loaders that read another pipeline. It exposes the source pipeline's resource
 * id and the name stored with the loader info.
 */
using ObmeDor.UI.Models.Pipeline;
using System;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models.ViewModels
{
	[UsedInTypeScript]
	public class FromPipelineLoaderSummaryViewModel : ILoaderSummaryViewModel
	{
		FromPipelineLoaderInfo loaderInfo;

		public FromPipelineLoaderSummaryViewModel(FromPipelineLoaderInfo loaderInfo)
		{
			this.loaderInfo = loaderInfo;
		}

		public LoaderType LoaderType => LoaderType.FromPipelineLoader;

		public Guid SourcePipelineResourceId => loaderInfo.SourcePipeline.ResourceId;

		public string SourcePipelineFallbackName => loaderInfo.SourcePipeline.Name;
	}
}
