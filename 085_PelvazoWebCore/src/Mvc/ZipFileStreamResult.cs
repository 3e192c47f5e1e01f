/*
 * Action results that send a zip archive as a file download, writing directly to the unbuffered
 * response output stream. ZipFileStreamResult saves an existing DotNetZip ZipFile and disposes it
 * when done, while ZipStreamResult hands the output stream to a caller-supplied delegate that
 * writes the archive itself. Both clear earlier content and headers and set an attachment
 * Content-Disposition carrying the given file name.
 */
using Ionic.Zip;
using System;
using System.IO;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Mvc;

namespace Pelvazo.Web.Core.Mvc
{
    public class ZipFileStreamResult : ActionResult
    {
        private ZipFile _zipFile;
        private string _fileName;

        public ZipFileStreamResult(ZipFile zipFile, string fileName)
        {
            _zipFile = zipFile;
            _fileName = fileName;
        }

        public override void ExecuteResult(ControllerContext context)
        {
            // The using wraps the whole method, so the zip file is disposed even when context is
            // null and the method throws.
            using (_zipFile)
            {
                if (context == null)
                {
                    throw new ArgumentNullException(nameof(context));
                }

                var response = context.HttpContext.Response;
                response.ClearContent();
                response.ClearHeaders();
                response.ContentType = "application/zip";
                // ContentDispositionHeaderValue formats the header text, e.g. attachment;
                // filename=report.zip.
                response.AppendHeader("Content-Disposition", new ContentDispositionHeaderValue("attachment")
                {
                    FileName = _fileName
                }.ToString());

                response.Buffer = false; // Disable response buffering
                // Stream the zip file content to the response
                _zipFile.Save(response.OutputStream);
            }
        }
    }

    public class ZipStreamResult : ActionResult
    {
        private string _fileName;
        private Action<Stream> _writeToStream;

        public ZipStreamResult(string fileName, Action<Stream> writeToStream)
        {
            _fileName = fileName;
            _writeToStream = writeToStream;
        }

        public override void ExecuteResult(ControllerContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var response = context.HttpContext.Response;
            response.ClearContent();
            response.ClearHeaders();
            response.ContentType = "application/zip";
            response.Buffer = false; // Disable response buffering
            response.AppendHeader("Content-Disposition", new ContentDispositionHeaderValue("attachment")
            {
                FileName = _fileName
            }.ToString());

            // Stream the zip file content to the response
            _writeToStream(response.OutputStream);
        }
    }
}
