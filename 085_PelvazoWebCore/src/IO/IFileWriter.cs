using System.IO;
using Autofac.AttributeExtensions;

namespace Pelvazo.IO
{
    /// <summary>
    /// Reads and writes whole text files; a file that isn't there reads as null.
    /// </summary>
    public interface IFileWriter
    {
        string ReadTextFile(string path);
        void WriteTextFile(string path, string text);
    }

    [SingleInstance(As = new[] { typeof(IFileWriter) })]
    public class FileWriter : IFileWriter
    {
        public string ReadTextFile(string path) => File.Exists(path) ? File.ReadAllText(path) : null;

        /// <summary>The folder is created when missing, and an existing file is replaced.</summary>
        public void WriteTextFile(string path, string text)
        {
            var folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            File.WriteAllText(path, text);
        }
    }
}
