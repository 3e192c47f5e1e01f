using System.IO;
using Pelvazo.IO.WadFile;

namespace GalveDor.Core.Licensing
{
    /// <summary>
    /// Reads the license resource back from a WAD image and hands it to the serializer.
    /// </summary>
    public class LicenseFileLoader : ILicenseFileLoader
    {
        private ILicenseSerializer _licenseSerializer;

        public LicenseFileLoader(ILicenseSerializer licenseSerializer)
        {
            _licenseSerializer = licenseSerializer;
        }

        /// <summary>
        /// Returns null for a null image, otherwise a License or PelvazoLicense depending on the
        /// stored format.
        /// </summary>
        public object LoadLicense(byte[] licenseWad)
        {
            if (licenseWad == null)
            {
                return null;
            }

            using (var stream = new MemoryStream(licenseWad))
            using (var reader = new WadFileReader(stream))
            {
                // Uses the creator's directory id, so both classes agree on where the license
                // lives.
                byte[] mwData = reader.LoadResource(LicenseFileCreator.LicenseObjectDirectoryId);
                return _licenseSerializer.Deserialize(mwData);
            }
        }
    }
}
