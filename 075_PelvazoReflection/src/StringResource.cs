/*
 * Reads an embedded manifest resource as a UTF-8 string. It returns null when the resource is
 * absent or reading fails, and logs a warning in the failure case. Any leading byte order mark is
 * removed from the result.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

using Serilog;

namespace Pelvazo.Reflection
{
    public static class StringResource
    {
        /// <summary>
        /// Encoding.UTF8.GetString keeps a leading byte order mark as this character, so it must be
        /// trimmed explicitly.
        /// </summary>
        const char Utf8ByteOrderMark = '\uFEFF';

        public static string GetStringResource(this Assembly assembly, string resourceName)
        {
            // The using block disposes the stream on every path, including the early null return.
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    return null;
                }

                try
                {
                    // encoding is not detected like StreamReader
                    byte[] buffer = new byte[stream.Length];
                    // The buffer is sized to the whole stream, so the resource is read in one
                    // call.
                    stream.Read(buffer, 0, (int)stream.Length);

                    // remove BOM if exists
                    return Encoding.UTF8.GetString(buffer).TrimStart(Utf8ByteOrderMark);
                }
                catch (Exception ex)
                {
                    Log.Warning(ex, "Error loading embedded resource {EmbeddedResourceName} from {AssemblyName}", resourceName, assembly.GetName().Name);
                    return null;
                }
            }
        }
    }
}
