/*
 * Creates a temporary path string.
 */
namespace GarmeFen.Portal.Printing
{
    public interface ITemporaryPathGenerator
    {
        string CreateTemporaryPath();
    }
}
