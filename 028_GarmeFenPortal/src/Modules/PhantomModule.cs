/*
 * Registers the Phantom-based rendering services with the container: the executable path, process
 * settings and an HTML-to-PNG converter, then a resource pool and an app factory for each of the
 * measurement, PDF and PNG applications.
 */
using GarmeFen.Portal.Printing;
using GarmeFen.Portal.Printing.Phantom;
using GarmeFen.Portal.Printing.Phantom.Measurer;
using Pelvazo.DependencyInjection;
using Pelvazo.Phantom;
using Pelvazo.Pooling;

namespace GarmeFen.Portal.Modules
{
    public class PhantomModule : Module {
        protected override void Load(ContainerBuilder builder) {
            builder.RegisterType<PhantomExecutablePath>().As<IPhantomExecutablePath>();
            builder.RegisterType<PhantomProcessSettings>().As<IPhantomProcessSettings>();
            builder.RegisterType<PhantomHtmlToPngConverter>().As<IHtmlToPngConverter>();

            // Only the pools are marked SingleInstance, so all consumers share one pool per
            // application type; the registrations around them set no lifetime here.
            builder.RegisterType<PhantomAppPool<PhantomMeasurementApp>>().As<IResourcePool<PhantomMeasurementApp>>().SingleInstance();
            builder.RegisterType<PhantomAppPool<PhantomPdfGeneratorApplication>>().As<IResourcePool<PhantomPdfGeneratorApplication>>().SingleInstance();
            builder.RegisterType<PhantomAppPool<PhantomPngGeneratorApplication>>().As<IResourcePool<PhantomPngGeneratorApplication>>().SingleInstance();

            builder.RegisterType<PhantomMeasurementAppFactory>().As<IPhantomAppFactory<PhantomMeasurementApp>>();
            builder.RegisterType<PhantomPdfAppFactory>().As<IPhantomAppFactory<PhantomPdfGeneratorApplication>>();
            builder.RegisterType<PhantomPngAppFactory>().As<IPhantomAppFactory<PhantomPngGeneratorApplication>>();
        }
    }
}
