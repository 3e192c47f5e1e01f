/*
 * Prints HTML to a PDF through the app's phantom process. Print gets a temporary output path,
 * builds the layout from the path, HTML and page info, and tags a logger with the process id,
 * thread id and the layout's coherence id. It then sends the layout itself as the request and
 * returns the output file as a stream. The pool's validity check forwards to the process.
 */
using System.IO;
using System.Threading;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Resources.Printing;
using Pelvazo.Phantom;

namespace GarmeFen.Portal.Printing.Phantom
{
    public class PhantomPdfGeneratorApplication : PhantomApplicationBase, IPhantomApp
    {
        private readonly ITemporaryPathGenerator _pathGenerator;
        private readonly IPhantomPrintLayoutBuilder _printLayoutBuilder;

        public PhantomPdfGeneratorApplication(IPhantomProcess phantom, IPhantomOutputParser phantomOutputParser, ITemporaryPathGenerator pathGenerator, IPhantomPrintLayoutBuilder printLayoutBuilder) : base(phantom, phantomOutputParser)
        {
            _pathGenerator = pathGenerator;
            _printLayoutBuilder = printLayoutBuilder;
        }

        public Stream Print(string html, IPrintPageInfo info)
        {
            var path = _pathGenerator.CreateTemporaryPath();
            var layout = _printLayoutBuilder.Create(path, html, info);
            var logger = Log.ForContext("PhantomProcessId", Phantom.ProcessId).ForContext("ThreadId", Thread.CurrentThread.ManagedThreadId).ForContext("CoherenceId", layout.CoherenceId);
            logger.Debug("Printing temp pdf file to {Path}", path);
            return GeneratePdf(layout, logger);
        }

        private Stream GeneratePdf(PhantomPrintLayout info, ILogger logger)
        {
            if (CoreSwitch.DebugPhantom.Enabled)
            {
                // In debug mode the HTML is saved to a randomly named file in the temp folder;
                // nothing here deletes it.
                var savedHtmlFile = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), ".html"));
                File.WriteAllText(savedHtmlFile, info.Html);
                logger.Debug("PhantomJS HTML saved to {HtmlFile} for debugging", savedHtmlFile);
            }
            // The layout's own CoherenceId is passed so the parser can match it against the id
            // echoed in the reply.
            return ExecuteAndReadOutputFile(info, info.CoherenceId, logger);
        }

        public bool IsValid => Phantom.IsValid;
    }
}
