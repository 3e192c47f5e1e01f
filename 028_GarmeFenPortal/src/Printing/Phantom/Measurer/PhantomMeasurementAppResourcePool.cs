/*
 * Pools measurement apps, with the pool size taken from the printing service settings; whenever
 * the base pool needs a new app it calls CreateApp, which delegates to the factory.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    [SingleInstance(As=new []{typeof(IPhantomMeasurementAppResourcePool)})]
    public class PhantomMeasurementAppResourcePool : PhantomAppPool<PhantomMeasurementApp>, IPhantomMeasurementAppResourcePool
    {
        private readonly IPhantomMeasurementAppFactory _appFactory;
        public PhantomMeasurementAppResourcePool(IPhantomMeasurementAppFactory appFactory, PrintingServicePoolSize printingServicePoolSize) : base(printingServicePoolSize)
        {
            this._appFactory = appFactory;
        }

        protected override PhantomMeasurementApp CreateApp()
        {
            return this._appFactory.Create();
        }
    }
}
