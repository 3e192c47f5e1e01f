using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.UI.Models.Preview
{
    /// <summary>
    /// Preview sizes from the system setting for previews (<see cref="PreviewDataSourceSampleSize"/>): a pipeline's
    /// preview and a new data source's default preview take that many rows. The setting is read on each use, so a
    /// changed value applies to the next preview.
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
