using System;

namespace GarmeFen.Core;

/// <summary>
/// Product facts fixed at build time, which ProductInformation passes on. The numbers are chosen here (no
/// build stamps them). The database version is stored once the application upgrade completes, and the next
/// upgrade runs each ISystemUpgrader whose FromDatabaseVersion is at or above the stored one: 76 is one past the
/// highest FromDatabaseVersion of any system upgrader (75), so a database this build has upgraded has passed them all.
/// </summary>
public static class StaticProductInformation
{
    public const int DatabaseVersion = 76;
    public const int LicenseVersion = 1;
    public const int SettingsVersion = 1;
    public const string ProgramDataSubdirectory = "GarmeFen";
    public static readonly Version MinimumSupportedVersion = new Version(1, 0);
    public const string CommitHash = "";
}
