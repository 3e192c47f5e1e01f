/*
 * Builds a minimal signed PE32 file, injects a string payload into its certificate table and
 * extracts it again. It checks that the table and its data directory entry grow together by a
 * multiple of 8 bytes and that the existing certificate header survives. A file with no payload
 * extracts as null.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Pelvazo.DataGateway.Setup.Customization.Tests
{
    public class SignedExecutablePayloadTests
    {
        private const int CertificateTableOffset = 0x200;
        /// <summary>
        /// This is where the certificate table's data directory entry sits: the optional header
        /// starts at 0x58, its data directories begin 96 bytes in, and four 8-byte entries come
        /// before the certificate one.
        /// </summary>
        private const int CertificateTableEntry = 0x58 + 96 + 4 * 8;

        /// <summary>A PE32 file whose certificate table (one 24-byte WIN_CERTIFICATE) ends the file.</summary>
        private static string SignedExecutable()
        {
            var bytes = new byte[CertificateTableOffset + 24];
            bytes[0] = (byte)'M';
            bytes[1] = (byte)'Z';
            // The DOS header's pointer at 0x3C leads to the PE signature at 0x40. The COFF header
            // follows it, and the optional header starts at 0x58 with the PE32 magic.
            BitConverter.GetBytes(0x40).CopyTo(bytes, 0x3C);
            new byte[] { (byte)'P', (byte)'E', 0, 0 }.CopyTo(bytes, 0x40);
            BitConverter.GetBytes((ushort)0xE0).CopyTo(bytes, 0x44 + 16);
            BitConverter.GetBytes((ushort)0x10B).CopyTo(bytes, 0x58);
            BitConverter.GetBytes(16).CopyTo(bytes, 0x58 + 92);
            // The directory entry gives the table's file offset and a size of 24, and the single
            // entry's own length field also says 24.
            BitConverter.GetBytes(CertificateTableOffset).CopyTo(bytes, CertificateTableEntry);
            BitConverter.GetBytes(24).CopyTo(bytes, CertificateTableEntry + 4);
            BitConverter.GetBytes(24).CopyTo(bytes, CertificateTableOffset);
            BitConverter.GetBytes((ushort)0x0200).CopyTo(bytes, CertificateTableOffset + 4);
            BitConverter.GetBytes((ushort)0x0002).CopyTo(bytes, CertificateTableOffset + 6);
            // Fills the 16 bytes that follow the entry's 8-byte header.
            for (var i = CertificateTableOffset + 8; i < bytes.Length; i++)
                bytes[i] = 0x30;
            var path = Path.Combine(Path.GetTempPath(), "gateway-setup-" + Guid.NewGuid().ToString("N") + ".exe");
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public void The_payload_injected_into_the_certificate_table_is_extracted_again()
        {
            var source = SignedExecutable();
            var destination = source + ".custom.exe";
            // Non-ASCII text and a bar check that the payload comes back unchanged.
            const string payload = "{\"Name\":\"Gateway Müller\",\"Token\":\"a|b\"}";

            new SignedExecutablePayloadInjector().InjectString(source, payload, destination);

            Assert.Equal(payload, new SignedExecutablePayloadExtractor().Extract(destination));
            var original = File.ReadAllBytes(source);
            var injected = File.ReadAllBytes(destination);
            Assert.Equal(0, (injected.Length - original.Length) % 8);
            // The certificate table and its entry grow together and still reach the end of the file.
            var tableSize = BitConverter.ToInt32(injected, CertificateTableEntry + 4);
            Assert.Equal(injected.Length - CertificateTableOffset, tableSize);
            Assert.Equal(tableSize, BitConverter.ToInt32(injected, CertificateTableOffset));
            // The 20 bytes after the length field, which are the revision, the type and the
            // filler, must be unchanged.
            Assert.Equal(original.Skip(CertificateTableOffset + 4).Take(20), injected.Skip(CertificateTableOffset + 4).Take(20));
        }

        [Fact]
        public void An_executable_without_a_payload_gives_none()
        {
            Assert.Null(new SignedExecutablePayloadExtractor().Extract(SignedExecutable()));
        }
    }
}
