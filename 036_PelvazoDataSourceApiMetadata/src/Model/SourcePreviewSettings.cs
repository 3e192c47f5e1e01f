/*
 * Carries an optional preview size as a nullable int that is set once at construction.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class SourcePreviewSettings
    {
        public SourcePreviewSettings(int? previewSize)
        {
            PreviewSize = previewSize;
        }

        public int? PreviewSize { get; }
    }
}
