
/*
 * Declares two preview settings, one for pipelines and one that serves as the data source default.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewSettingsProvider
    {
        PreviewSettings Pipeline { get; }
        PreviewSettings DataSourceDefault { get; }
    }
}
