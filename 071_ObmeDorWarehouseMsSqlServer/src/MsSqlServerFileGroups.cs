/*
 * Names the default and History file groups as shared string constants.
 */
namespace ObmeDor.Warehouse.MsSqlServer;

public static class MsSqlServerFileGroups
{
    public const string Default = "default";
    public const string History = "History";
}
