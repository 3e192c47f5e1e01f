using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.UI.Models.Preview
{
    /// <summary>
    /// The preview row counts (IPreviewSettingsProvider had no class; the preview finalizers and the new data
    /// source's state factory call it): both read the visible system setting PreviewDataSourceSampleSize, the rows
    /// sampled per data source in previews, at each call, so a changed setting applies to the next preview.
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
