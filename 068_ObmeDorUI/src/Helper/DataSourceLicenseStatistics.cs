using System;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Helper;

/// <summary>
/// The stored unlicensed-use count of one data source package: how many days it has been used
/// unlicensed, when it was last checked and the last day it was counted. The calculator works it
/// out, the persistence stores it, the provider reads UnlicensedDays for the trial days left.
/// </summary>
public class DataSourceLicenseStatistics
{
    public DataSourcePackageId PackageId { get; set; }
    public int UnlicensedDays { get; set; }
    public DateTime LastChecked { get; set; }
    public DateTime? LastUnlicensedDate { get; set; }
}
