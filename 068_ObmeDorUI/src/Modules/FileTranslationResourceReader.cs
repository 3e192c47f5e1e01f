/*
 * Reads translation resources from the file system, treating each resource string as a file path.
 * It is registered as one shared IFileTranslationResourceReader.
 */
using System.IO;
using Autofac;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Modules
{
    [SingleInstance(As = new[] { typeof(IFileTranslationResourceReader)})]
    public class FileTranslationResourceReader : IFileTranslationResourceReader
    {
        public bool Exists(string resource)
        {
            return File.Exists(resource);
        }

        public string Read(string resource)
        {
            // A missing file makes ReadAllText throw, so callers can check Exists first.
            return File.ReadAllText(resource);
        }
    }
}
