/*
 * Builds measurement apps, each wrapping a newly created phantom process that runs the measurement
 * script from the web application's folder. Every app it creates shares the factory's timeout
 * provider, output parser and logger. The factory is registered as a single instance.
 */
using System.Web.SessionState;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Portal.Printing.Resources.CellSets;
using Pelvazo.Phantom;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    [SingleInstance(As = new[] { typeof(IPhantomMeasurementAppFactory) })]
    public class PhantomMeasurementAppFactory : IPhantomMeasurementAppFactory
    {
        private readonly IPhantomProcessFactory _processFactory;
        private readonly IMeasurementTimeoutProvider _timeoutProvider;
        private readonly IPhantomOutputParser _phantomOutputParser;
        private readonly ILogger _logger;

        public PhantomMeasurementAppFactory(IPhantomProcessFactory processFactory, IMeasurementTimeoutProvider timeoutProvider, IPhantomOutputParser phantomOutputParser, ILogger logger)
        {
            this._processFactory = processFactory;
            _timeoutProvider = timeoutProvider;
            this._phantomOutputParser = phantomOutputParser;
            this._logger = logger;
        }

        // Recomputed on each access by plain string concatenation, so the application's physical
        // path must already end with a separator for the script path to be valid.
        static string ScriptPath => System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + @"Scripts\External\Printing\PhantomMeasurementApp.js";

        public PhantomMeasurementApp Create()
        {
            return new PhantomMeasurementApp(this._processFactory.Create(ScriptPath), _timeoutProvider, this._phantomOutputParser, this._logger);
        }
    }
}
