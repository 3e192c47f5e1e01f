/*
 * Reads back a text payload that is embedded in an executable file.
 */
namespace Pelvazo.DataGateway.Setup.Customization
{
    public interface ISignedExecutablePayloadExtractor
    {
        string Extract(string exeFilePath);
    }
}
