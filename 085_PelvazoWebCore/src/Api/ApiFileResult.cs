/*
 * Wraps a byte array as a Web API file download. The response carries an attachment
 * Content-Disposition with the file name and a Content-Type built from the MIME type.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http.Results;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Api
{
    public class ApiFileResult : ResponseMessageResult
    {
        public ApiFileResult(string fileName, string mimeType, byte[] data) : base(new HttpResponseMessage
        {
            Content = new ByteArrayContent(data)
            {
                Headers =
                {
                    ContentDisposition = new ContentDispositionHeaderValue("attachment")
                    {
                        FileName = fileName
                    },
                    ContentType = new MediaTypeHeaderValue(mimeType)
                }
            }
        })
        {
        }

        /// <summary>
        /// Copies the name, MIME type and bytes out of the file and passes them to the main
        /// constructor.
        /// </summary>
        public ApiFileResult(IFile file) : this(file.FileName, file.MimeType, file.Data)
        {
        }
    }
}
