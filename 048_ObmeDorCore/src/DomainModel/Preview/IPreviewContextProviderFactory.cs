/*
 * Declares creating a preview context provider for one SourcePreviewSize.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewContextProviderFactory
    {
        IPreviewContextProvider Create(SourcePreviewSize previewSize);
    }
}
