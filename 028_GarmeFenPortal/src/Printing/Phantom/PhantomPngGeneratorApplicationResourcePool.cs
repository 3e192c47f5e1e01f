/*
 * Wires apps into pools. The PNG pool subclass gets new items from the PNG factory. Each factory
 * asks the process factory for a phantom process on its own script under the application's
 * physical path, then wraps that process with the shared output parser and path generator; the PDF
 * factory also passes the layout builder. Every Create call asks for a new process, so each pooled
 * app has its own process.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.Pooling;

namespace GarmeFen.Portal.Printing.Phantom
{
    [SingleInstance(As = new[] { typeof(IPhantomPngGeneratorApplicationResourcePool) })]
    public class PhantomPngGeneratorApplicationResourcePool : PhantomAppPool<PhantomPngGeneratorApplication>, IPhantomPngGeneratorApplicationResourcePool
    {
        private readonly IPhantomPngAppFactory _appFactory;

        public PhantomPngGeneratorApplicationResourcePool(IPhantomPngAppFactory appFactory, PrintingServicePoolSize printingServicePoolSize) : base(printingServicePoolSize)
        {
            _appFactory = appFactory;
        }

        protected override PhantomPngGeneratorApplication CreateApp()
        {
            // The base pool calls this whenever it needs a new item.
            return _appFactory.Create();
        }
    }

    [SingleInstance(As = new[] { typeof(IPhantomPngAppFactory) })]
    public class PhantomPngAppFactory : IPhantomPngAppFactory
    {
        private readonly Pelvazo.Phantom.IPhantomProcessFactory _phantomFactory;
        private readonly IPhantomOutputParser _phantomOutputParser;
        private readonly ITemporaryPathGenerator _pathGenerator;

        public PhantomPngAppFactory(Pelvazo.Phantom.IPhantomProcessFactory phantomFactory, IPhantomOutputParser phantomOutputParser, ITemporaryPathGenerator pathGenerator)
        {
            _phantomFactory = phantomFactory;
            _phantomOutputParser = phantomOutputParser;
            _pathGenerator = pathGenerator;
        }

        // The script path is built by plain concatenation, so ApplicationPhysicalPath must end
        // with a separator.
        private static string ScriptPath => System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + @"Scripts\External\Printing\PhantomPngGeneratorApp.js";

        public PhantomPngGeneratorApplication Create()
        {
            return new PhantomPngGeneratorApplication(_phantomFactory.Create(ScriptPath), _phantomOutputParser, _pathGenerator);
        }
    }

    [SingleInstance(As = new[] { typeof(IPhantomPdfAppFactory) })]
    public class PhantomPdfAppFactory : IPhantomPdfAppFactory
    {
        private readonly Pelvazo.Phantom.IPhantomProcessFactory _phantomFactory;
        private readonly IPhantomOutputParser _phantomOutputParser;
        private readonly ITemporaryPathGenerator _pathGenerator;
        private readonly IPhantomPrintLayoutBuilder _printLayoutBuilder;

        public PhantomPdfAppFactory(Pelvazo.Phantom.IPhantomProcessFactory phantomFactory, IPhantomOutputParser phantomOutputParser, ITemporaryPathGenerator pathGenerator, IPhantomPrintLayoutBuilder printLayoutBuilder)
        {
            _phantomFactory = phantomFactory;
            _phantomOutputParser = phantomOutputParser;
            _pathGenerator = pathGenerator;
            _printLayoutBuilder = printLayoutBuilder;
        }

        private static string ScriptPath => System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + @"Scripts\External\Printing\PhantomPdfGeneratorApp.js";

        public PhantomPdfGeneratorApplication Create()
        {
            // Unlike the PNG app, the PDF app also gets the layout builder, which it uses to build
            // the request it sends to the script.
            return new PhantomPdfGeneratorApplication(_phantomFactory.Create(ScriptPath), _phantomOutputParser, _pathGenerator, _printLayoutBuilder);
        }
    }
}
