/*
 * Turns a value of type T into a file object with the given name.
 */
namespace Pelvazo.Web.Core
{
    public interface IFilePrinter<T>
    {
        GarmeFen.Core.Resources.IFile Print(string fileName, T value);
    }
}
