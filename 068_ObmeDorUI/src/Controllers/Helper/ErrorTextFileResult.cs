/*
 * MVC file download named Error.txt whose body is the exception's full text, as written by
 * WriteLine, served as application/octet-stream.
 */
using System;
using System.IO;
using System.Web.Mvc;

namespace ObmeDor.UI.Controllers.Helper
{
    public class ErrorTextFileResult : FileContentResult
    {
        private const string ErrorFileName = "Error.txt";

        public ErrorTextFileResult(Exception ex) : base(GenerateFileContents(ex), "application/octet-stream")
        {
            FileDownloadName = ErrorTextFileResult.ErrorFileName;
        }

        private static byte[] GenerateFileContents(Exception ex)
        {
            using (var memoryStream = new MemoryStream())
            {
                // The writer is disposed before ToArray so that its buffered text is flushed into
                // the stream; MemoryStream.ToArray still works after the stream is closed.
                using (var streamWriter = new StreamWriter(memoryStream))
                {
                    streamWriter.WriteLine(ex);
                }

                return memoryStream.ToArray();
            }
        }
    }
}
