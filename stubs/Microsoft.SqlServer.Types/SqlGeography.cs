// Stand-in for Microsoft.SqlServer.Types' SqlGeography (not rebuilt here): the warehouse code only reads
// the assembly's version through typeof(SqlGeography), to pick the connection's TypeSystemVersion.
namespace Microsoft.SqlServer.Types
{
    /// <summary>The geography type of SQL Server; no spatial work is done by this stand-in.</summary>
    public sealed class SqlGeography
    {
    }
}
