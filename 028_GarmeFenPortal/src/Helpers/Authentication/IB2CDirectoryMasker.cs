/*
 * Returns a masked form of a B2C directory description string.
 */
namespace GarmeFen.Portal.Helpers.Authentication;

public interface IB2CDirectoryMasker
{
    string MaskB2CDirectory(string directoryDescription);
}
