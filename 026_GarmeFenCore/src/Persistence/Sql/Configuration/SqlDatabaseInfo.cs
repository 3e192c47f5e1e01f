using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Core.Persistence.Sql.Configuration;

/// <summary>
/// Name and version strings as reported for a SQL Server instance.
/// </summary>
public class SqlDatabaseInfo
{
    // For LinqToSql to work, the readonly (field) properties MUST be public; otherwise the class's columns disappear
    public readonly string Name;
    public readonly string MarketingVersion;
    public readonly string ProductVersion; //e.g. 9.0.7575.0

    public SqlDatabaseInfo(string name, string marketingVersion, string productVersion)
    {
        Name = name;
        MarketingVersion = marketingVersion;
        ProductVersion = productVersion;
    }
}
