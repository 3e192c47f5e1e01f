using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.UI.Models.Preview
{
    /// <summary>
    /// The preview row counts (048's IPreviewSettingsProvider, which had no class): the one preview size setting
    /// (PreviewDataSourceSampleSize, read on each call so a changed setting applies) serves a data source without its own
    /// default and the pipeline previews alike; no file holds a separate pipeline setting.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPreviewSettingsProvider) })]
    public class PreviewSettingsProvider : IPreviewSettingsProvider
    {
        private readonly PreviewDataSourceSampleSize _sampleSize;

        public PreviewSettingsProvider(PreviewDataSourceSampleSize sampleSize)
        {
            _sampleSize = sampleSize;
        }

        public PreviewSettings Pipeline => new PreviewSettings(_sampleSize.Value);

        public PreviewSettings DataSourceDefault => new PreviewSettings(_sampleSize.Value);
    }
}
