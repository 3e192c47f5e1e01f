/*
 * Creates a PNG generator application.
 */
namespace GarmeFen.Portal.Printing.Phantom
{
    public interface IPhantomPngAppFactory
    {
        PhantomPngGeneratorApplication Create();
    }
}
