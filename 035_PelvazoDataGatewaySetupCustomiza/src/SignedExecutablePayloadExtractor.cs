/*
 * Recovers the text that SignedExecutablePayloadInjector appends by scanning bytes backward from
 * the end of the file until the marker prefix appears. It returns what follows the marker, or null
 * if the whole file holds no marker.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Pelvazo.DataGateway.Setup.Customization
{
    public class SignedExecutablePayloadExtractor : ISignedExecutablePayloadExtractor
    {
        public string Extract(string exeFilePath)
        {
            return ReadFileBackwardsUntilPrefix(exeFilePath, "%PELVAZO|");
        }

        private static string ReadFileBackwardsUntilPrefix(string exeFilePath, string prefix)
        {
            using (var fileStream = new FileStream(exeFilePath, FileMode.Open, FileAccess.Read))
            {
                var bytes = new List<byte>();
                // Each step reads one byte nearer the start, decodes the whole buffer again and
                // searches, so the marker nearest the end wins. For example, a tail "%PELVAZO|abc"
                // plus zero padding yields "abc".
                for (var pos = 1; pos <= fileStream.Length; pos++)
                {
                    fileStream.Seek(-pos, SeekOrigin.End);
                    var b = fileStream.ReadByte();
                    // Zero padding bytes are dropped. The bytes are read as UTF-8, as the injector
                    // writes them.
                    if (b != 0)
                    {
                        bytes.Insert(0, (byte)b);
                    }

                    var text = Encoding.UTF8.GetString(bytes.ToArray());
                    var relevantPayloadStart = text.IndexOf(prefix, System.StringComparison.Ordinal);
                    if (relevantPayloadStart != -1)
                    {
                        return text.Substring(relevantPayloadStart + prefix.Length);
                    }
                }
            }

            return null;
        }
    }
}
