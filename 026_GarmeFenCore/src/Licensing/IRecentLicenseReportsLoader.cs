/*
 * Loads a sequence of recent license reports with no arguments.
 */
using System.Collections.Generic;
using GalveDor.Core.Licensing;

namespace GarmeFen.Core.Licensing;

public interface IRecentLicenseReportsLoader
{
    IEnumerable<LicenseReport> Load();
}
