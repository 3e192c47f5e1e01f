/*
 * Appends a prefixed, zero-padded UTF-8 payload after an executable's certificate data, grows both
 * the certificate table directory size and the WIN_CERTIFICATE length by that amount, and writes
 * the result to a new path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PeNet;

namespace Pelvazo.DataGateway.Setup.Customization
{
    public class SignedExecutablePayloadInjector : ISignedExecutablePayloadInjector
    {
        internal const string PayloadPrefix = "%PELVAZO|";
        public void InjectString(string exeFilePath, string payload, string destinationFilePath)
        {
            var peFile = new PeFile(exeFilePath);
            var alignedPayload = CreateAlignedPayload(payload);
            peFile.ImageNtHeaders.OptionalHeader.DataDirectory[4].Size += (uint) alignedPayload.Length;
            peFile.WinCertificate.dwLength += (uint) alignedPayload.Length;

            var bytesToWrite = peFile.Buff.Concat(alignedPayload).ToArray();

            File.WriteAllBytes(destinationFilePath, bytesToWrite);
        }

        private static byte[] CreateAlignedPayload(string text)
        {
            var result = new List<byte>(Encoding.UTF8.GetBytes(PayloadPrefix + text));
            // Pads to a multiple of eight: 12 bytes get 4 zeros, while an exact multiple still
            // gets 8.
            var missingBytes = 8 - result.Count % 8;
            result.AddRange(Enumerable.Repeat((byte)0, missingBytes));
            return result.ToArray();
        }
    }
}
