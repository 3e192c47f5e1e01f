/*
 * Creates a measurement app without taking any arguments.
 */
namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    public interface IPhantomMeasurementAppFactory
    {
        PhantomMeasurementApp Create();
    }
}
