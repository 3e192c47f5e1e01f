/*
 * Pool of PDF generator applications, sized by the printing service pool size setting passed to
 * the base pool. This subclass only supplies creation: each CreateApp call asks the injected
 * factory for a new application. Registered as a single instance.
 */
using Autofac.AttributeExtensions;
using System.Collections.Concurrent;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Printing.Phantom;

namespace GarmeFen.Portal.Printing.Phantom
{
    [SingleInstance(As = new[] { typeof (IPhantomPdfGeneratorApplicationResourcePool) })]
    public class PhantomPdfGeneratorApplicationResourcePool : PhantomAppPool<PhantomPdfGeneratorApplication>, IPhantomPdfGeneratorApplicationResourcePool
    {
        private IPhantomPdfAppFactory _appFactory;

        public PhantomPdfGeneratorApplicationResourcePool(IPhantomPdfAppFactory appFactory, PrintingServicePoolSize printingServicePoolSize) : base(printingServicePoolSize)
        {
            _appFactory = appFactory;
        }

        protected override PhantomPdfGeneratorApplication CreateApp() => _appFactory.Create();
    }
}
