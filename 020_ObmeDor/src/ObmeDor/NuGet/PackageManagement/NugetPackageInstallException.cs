/*
 * Wraps a failed package download, naming the package and keeping the cause.
 */
using System;

namespace ObmeDor.NuGet.PackageManagement;

public class NugetPackageInstallException(string packageId, Exception ex) : Exception("Error downloading package " + packageId + ".", ex);
