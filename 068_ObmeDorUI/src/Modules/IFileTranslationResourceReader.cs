/*
 * Checks whether a named resource exists and reads it as a string.
 */
namespace ObmeDor.UI.Modules;

public interface IFileTranslationResourceReader
{
    bool Exists(string resource);

    string Read(string resource);
}
