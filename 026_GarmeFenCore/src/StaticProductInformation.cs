using System;

namespace GarmeFen.Core;

/// <summary>
/// Product facts fixed at build time, which ProductInformation passes on. The numbers are chosen here (no
/// build stamps them): database version 1 matches the one upgrade script shipped.
/// </summary>
public static class StaticProductInformation
{
    public const int DatabaseVersion = 1;
    public const int LicenseVersion = 1;
    public const int SettingsVersion = 1;
    public const string ProgramDataSubdirectory = "GarmeFen";
    public static readonly Version MinimumSupportedVersion = new Version(1, 0);
    public const string CommitHash = "";
}
