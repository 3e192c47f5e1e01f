/*
 * Embeds images into HTML, and builds base64 data URIs from a MIME type and bytes.
 */
namespace GarmeFen.Portal.Helpers
{
    public interface IHtmlImageEmbedder
    {
        string EmbedImages(string html);

        string CreateBase64DataUri(string mimeType, byte[] data);
    }
}
