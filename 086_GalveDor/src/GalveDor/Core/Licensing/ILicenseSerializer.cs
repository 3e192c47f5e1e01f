/*
 * Converts licenses to text and reads them back from raw bytes.
 */
namespace GalveDor.Core.Licensing
{
    public interface ILicenseSerializer
    {
        string Serialize(object license);

        object Deserialize(byte[] bytes);
    }
}
