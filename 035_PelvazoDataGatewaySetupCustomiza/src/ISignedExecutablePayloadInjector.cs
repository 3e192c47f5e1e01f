/*
 * Writes a copy of an executable with a text payload appended.
 */
namespace Pelvazo.DataGateway.Setup.Customization
{
    public interface ISignedExecutablePayloadInjector
    {
        void InjectString(string exeFilePath, string payload, string destinationFilePath);
    }
}
