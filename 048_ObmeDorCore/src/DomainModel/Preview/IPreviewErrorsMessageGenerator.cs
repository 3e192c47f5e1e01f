/*
 * Declares combining a PreviewErrors set into one message string through a message provider.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewErrorsMessageGenerator
    {
        string CreateMessage(PreviewErrors errors, IPreviewErrorMessageProvider previewErrorMessageProvider);
    }
}
