/*
 * Builds an ImportSet from a raw byte array.
 */
namespace GarmeFen.Core.Resources
{
    public interface IImportSetFactory
    {
        ImportSet Create(byte[] data);
    }
}
