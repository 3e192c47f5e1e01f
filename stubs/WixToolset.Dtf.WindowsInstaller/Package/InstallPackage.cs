// Stand-in for WixToolset.Dtf.WindowsInstaller.Package (not served; here in the WindowsInstaller stand-in's
// assembly), written from this code base's callers: an installation package is a database opened from a package
// file.
namespace WixToolset.Dtf.WindowsInstaller.Package
{
    public class InstallPackage : Database
    {
        public InstallPackage(string packagePath, DatabaseOpenMode openMode) : base(packagePath, openMode)
        {
        }
    }
}
