/*
 * Renders HTML to a PNG image in a phantom process. Render picks a temporary output path and packs
 * it, the HTML and the size as strings into a render-info object. The base class executes the
 * process and reads the output file back into a memory stream. Log context carries the process,
 * thread and correlation ids.
 */
using System;
using System.IO;
using System.Threading;
using Serilog;
using GarmeFen.Portal.Printing.Phantom.Measurer;
using GarmeFen.Portal.Printing.Resources.ReportPacks;
using Pelvazo.Logging;
using Pelvazo.Phantom;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Printing.Phantom
{
    public class PhantomPngGeneratorApplication : PhantomApplicationBase, IPhantomApp
    {
        private readonly ITemporaryPathGenerator _pathGenerator;
        public PhantomPngGeneratorApplication(IPhantomProcess phantom, IPhantomOutputParser phantomOutputParser, ITemporaryPathGenerator pathGenerator)
            : base(phantom, phantomOutputParser)
        {
            this._pathGenerator = pathGenerator;
        }

        public MemoryStream Render(string html, int width, int height)
        {
            string imagePath = _pathGenerator.CreateTemporaryPath();

            // Width and height are sent as strings; for example, a width of 800 becomes "800".
            var info = new PhantomPngRenderInfo { OutputPath = imagePath, Html = html, Width = string.Format("{0}", width), Height = string.Format("{0}", height)};

            return GeneratePng(info);
        }

        private MemoryStream GeneratePng(PhantomPngRenderInfo info)
        {
            // This uses the global Serilog logger rather than an injected one, enriched with the
            // same three ids as the measurement app.
            var logger = Serilog.Log.ForContext("PhantomProcessId", Phantom.ProcessId).
                ForContext("ThreadId", Thread.CurrentThread.ManagedThreadId).
                ForContext("CoherenceId", info.CoherenceId);

            return ExecuteAndReadOutputFile(info, info.CoherenceId, logger);
        }

        public bool IsValid => Phantom.IsValid;
    }

    public class PhantomPngRenderInfo 
    {
        public string OutputPath { get; set; }
        public string Html { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
        /// <summary>
        /// Created fresh for each render, so every request gets its own correlation id for logging
        /// and execution.
        /// </summary>
        public readonly Guid CoherenceId = Guid.NewGuid();

    }


}
