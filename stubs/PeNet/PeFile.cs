// Small working replacement for PeNet (not served), written from this code base's callers: a PE file's bytes with
// views of its NT headers' data directories and of the WIN_CERTIFICATE header at the start of its certificate table.
// Setting a view's field writes into Buff.
using System;
using System.IO;
using PeNet.Structures;

namespace PeNet
{
    public class PeFile
    {
        private const int CertificateTableIndex = 4;

        public PeFile(string peFile)
        {
            Buff = File.ReadAllBytes(peFile);
            if (Buff.Length < 0x40 || Buff[0] != 'M' || Buff[1] != 'Z')
                throw new InvalidDataException("Not a PE file: the DOS header is missing.");

            var ntHeadersOffset = BitConverter.ToInt32(Buff, 0x3C);
            if (ntHeadersOffset < 0 || ntHeadersOffset + 24 > Buff.Length
                || Buff[ntHeadersOffset] != 'P' || Buff[ntHeadersOffset + 1] != 'E' || Buff[ntHeadersOffset + 2] != 0 || Buff[ntHeadersOffset + 3] != 0)
                throw new InvalidDataException("Not a PE file: the PE signature is missing.");

            ImageNtHeaders = new IMAGE_NT_HEADERS(Buff, ntHeadersOffset);

            var certificateTable = ImageNtHeaders.OptionalHeader.DataDirectory.Length > CertificateTableIndex
                ? ImageNtHeaders.OptionalHeader.DataDirectory[CertificateTableIndex]
                : null;
            // The certificate table's "virtual address" is a file offset.
            if (certificateTable != null && certificateTable.VirtualAddress != 0 && certificateTable.Size >= 8
                && certificateTable.VirtualAddress + 8L <= Buff.Length)
                WinCertificate = new WIN_CERTIFICATE(Buff, (int)certificateTable.VirtualAddress);
        }

        public byte[] Buff { get; }

        public IMAGE_NT_HEADERS ImageNtHeaders { get; }

        /// <summary>The first certificate entry; null for an unsigned file.</summary>
        public WIN_CERTIFICATE WinCertificate { get; }
    }
}
