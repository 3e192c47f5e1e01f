/*
 * Measures HTML by running it through one external phantom process. Each public method passes the
 * HTML and the name of a script-side measurement function to the shared Measure method. Measure
 * serializes them with a timeout and a fresh correlation id, executes the process and parses the
 * output into the requested result type. Log entries carry the process, thread and correlation ids
 * so that one measurement can be traced across the process boundary. Disposing the app disposes
 * its process, and IsValid reports the process's own validity.
 */
using System;
using System.Threading;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Portal.Pages;
using GarmeFen.Portal.Printing.Resources.CellSets;
using GarmeFen.Portal.Printing.Resources.ReportPacks;
using GarmeFen.Portal.Printing.Resources.Scorecards;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using Pelvazo.JsonSerialization;
using Pelvazo.Logging;
using Pelvazo.Phantom;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    public class PhantomMeasurementApp : IPhantomApp, IHeaderFooterHtmlMeasurer, IScorecardHtmlMeasurer, IPivotTableHtmlMeasurer, IHtmlHeightMeasurer
    {
        private readonly IPhantomProcess _phantom;
        private readonly IMeasurementTimeoutProvider _timeoutProvider;
        private readonly IPhantomOutputParser _phantomOutputParser;
        private readonly ILogger _logger;

        public PhantomMeasurementApp(IPhantomProcess phantom, IMeasurementTimeoutProvider timeoutProvider, IPhantomOutputParser phantomOutputParser, ILogger logger)
        {
            _phantom = phantom;
            _timeoutProvider = timeoutProvider;
            _phantomOutputParser = phantomOutputParser;
            _logger = logger;
        }

        public ScorecardMeasurement MeasureScorecard(string html)
        {
            return this.Measure<ScorecardMeasurement>(html, "MeasureScorecard");
        }

        public PivotTableDimensions MeasurePivotTable(string html)
        {
            return this.Measure<PivotTableDimensions>(html, "MeasurePivotTable");
        }

        public Pixels MeasureHeight(string html)
        {
            // The script's result is parsed as a plain float, which is converted to Pixels on
            // return.
            return this.Measure<float>(html, "MeasureHeight");
        }


        public SectionMeasurements MeasureHeaderFooter(string html)
        {
            return this.Measure<SectionMeasurements>(html, "MeasureHeaderFooter");
        }

        /// <summary>
        /// Measures html in the phantom process using the named measurement function.
        /// </summary>
        /// <param name="html">The html to measure</param>
        /// <param name="measurementFunctionName">The measurement function to run</param>
        private T Measure<T>(string html, string measurementFunctionName)
        {
            // A new parameter object per call gives each measurement its own CoherenceId, which is
            // later handed to the output parser along with the output.
            var parameters = new MeasurementApplicationParameters
            {
                Html = html,
                Timeout = _timeoutProvider.Timeout,
                MeasurementFunctionName = measurementFunctionName
            };

            var phantomParameters = parameters.PelvazoToJson(LegacyWebFormsSerializer.DefaultSettings);

            string output;
            var logger =  this._logger.
                ForContext("PhantomProcessId", this._phantom.ProcessId).
                ForContext("ThreadId", Thread.CurrentThread.ManagedThreadId).
                ForContext("CoherenceId", parameters.CoherenceId);

            // Only the process execution is timed; parsing happens afterwards, outside the timing
            // scope.
            using (logger.WithTiming(l=>l.Debug("Measured HTML using {MeasurementFunction}", measurementFunctionName)))
            {
                output = this._phantom.Execute(phantomParameters);
            }

            try
            {
                var measurementResult = this._phantomOutputParser.ParseOutput<T>(output, parameters.CoherenceId, logger);
                return measurementResult.Result;
            }
            catch (PhantomExecutionFailedException ex)
            {
                // A page-load failure during measuring becomes a measurement-failed exception with
                // a user-facing message. Any other execution failure is rethrown unchanged with
                // its stack trace intact.
                if (ex.Message.Contains("Page failed to load when measuring"))
                {
                    throw new PhantomMeasurementFailedException(PageText.Message_PrintMeasurementError);
                }
                throw;
            }
        }

        public void Dispose()
        {
            this._phantom.Dispose();
        }

        public bool IsValid => this._phantom.IsValid;
    }

    [AllowLegacyDeserialization]
    public class MeasurementApplicationParameters
    {
        public string Html;
        public int Timeout;
        public string MeasurementFunctionName;
        /// <summary>
        /// Set at construction, so every parameter object carries a distinct id.
        /// </summary>
        public readonly Guid CoherenceId = Guid.NewGuid();
    }

}
