/*
 * Packs a license into file bytes. The injected serializer turns the license into text. Its UTF-8
 * bytes are saved as the single resource LICENSE0 through a WadFileWriter that is flagged
 * Compressed and Signed and given the XML private key provider. The written bytes are then cut out
 * of a fixed buffer. LicenseFileLoader reads the resource back under the same id.
 */
using System;
using System.IO;
using System.Text;
using Pelvazo.IO.Processors;
using Pelvazo.IO.WadFile;
using GalveDor.Core.Processors;

namespace GalveDor.Core.Licensing
{
    public class LicenseFileCreator : ILicenseFileCreator
    {
        private readonly ILicenseSerializer _licenseSerializer;
        private readonly IXmlPrivateKeyProvider _xmlPrivateKeyProvider;
        public const string LicenseObjectDirectoryId = "LICENSE0";
        /// <summary>
        /// Upper bound on the finished file, because the MemoryStream wraps a fixed array and can't
        /// grow past it.
        /// </summary>
        private const int MaxLicenseSize = 50000;

        public LicenseFileCreator(ILicenseSerializer licenseSerializer, IXmlPrivateKeyProvider xmlPrivateKeyProvider)
        {
            _licenseSerializer = licenseSerializer;
            _xmlPrivateKeyProvider = xmlPrivateKeyProvider;
        }

        public byte[] Create<T>(T license) where T : class
        {
            var licenseString = _licenseSerializer.Serialize(license);
            return ExtractLicenseDataToByteArray(licenseString, ResourceEncodings.Compressed | ResourceEncodings.Signed);
        }

        private byte[] ExtractLicenseDataToByteArray(string licenseString, ResourceEncodings encoding)
        {
            var licenseData = new byte[MaxLicenseSize];
            long actualLicenseSize = 0;
            using (var stream = new MemoryStream(licenseData))
            using (var writer = new WadFileWriter(stream, encoding , _xmlPrivateKeyProvider))
            {
                writer.SaveResource(Encoding.UTF8.GetBytes(licenseString), LicenseObjectDirectoryId);
                actualLicenseSize = writer.FileSize;
            }
            // Trims the buffer to the size the writer reports; for example, a 1,200-byte file
            // yields a 1,200-byte array, not 50,000.
            var result = new byte[actualLicenseSize];
            Array.Copy(licenseData, result, actualLicenseSize);
            return result;
        }
    }
}
