/*
 * A typed string holding the root folder that packages are installed into and uninstalled from.
 */
using Pelvazo.Primitives;

namespace ObmeDor.NuGet.PackageManagement;

public class PackagesPath : TypedString {
	public PackagesPath(string value) : base(value) {}
}
