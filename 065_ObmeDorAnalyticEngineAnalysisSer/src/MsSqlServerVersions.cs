/*
 * Holds named server version numbers, with bare major numbers as int constants and fuller builds
 * as System.Version values. Version compares component by component.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices;

using System;

public static class MsSqlServerVersions
{
    public const int SqlServer2008MajorVersion = 10;
    public const int SqlServer2012MajorVersion = 11;
    public const int SqlServer2014MajorVersion = 12;
    public const int SqlServer2016MajorVersion = 13;
    public const int SqlServer2017MajorVersion = 14;

    public static readonly Version SqlServer2012RTM = new Version(11, 00, 2100);
    public static readonly Version SqlServer2012SP1CU6 = new Version(11, 00, 3381);
    public static readonly Version SqlServer2014 = new Version(12, 00, 2000);
    public static readonly Version SqlServer2014CU1 = new Version(12, 00, 2342);
    public static readonly Version SqlServer2008R2RTM = new Version(10, 50, 1600);
    /// <summary>
    /// A three-part Version has Revision -1, so this four-part value ranks above the same three
    /// parts given alone. The literal 01601 is the decimal 1601, because C# has no octal literals.
    /// </summary>
    public static readonly Version SqlServer2016 = new Version(13, 0, 01601, 5);
}
