/*
 * Creates a PDF generator application.
 */
namespace GarmeFen.Portal.Printing.Phantom
{
    public interface IPhantomPdfAppFactory
    {
        PhantomPdfGeneratorApplication Create();
    }
}
