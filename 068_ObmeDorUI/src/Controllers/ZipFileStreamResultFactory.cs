/*
 * Wraps a zip archive in a stream result and uses the archive's own Name as the result's file
 * name.
 */
using ObmeDor.UI.Controllers.Helper;
using Autofac.AttributeExtensions;

using Ionic.Zip;

using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
	[SingleInstance(As = new[] { typeof(IZipFileStreamResultFactory) })]
	public class ZipFileStreamResultFactory : IZipFileStreamResultFactory
	{
		public ZipFileStreamResult CreateResult(ZipFile zipFile)
		{
			return new ZipFileStreamResult(zipFile, zipFile.Name);
		}
	}
}
