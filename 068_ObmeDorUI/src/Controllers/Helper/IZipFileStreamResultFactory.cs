/*
 * Builds a ZipFileStreamResult from an Ionic ZipFile.
 */
using Ionic.Zip;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IZipFileStreamResultFactory
    {
        ZipFileStreamResult CreateResult(ZipFile zipFile);
    }
}
