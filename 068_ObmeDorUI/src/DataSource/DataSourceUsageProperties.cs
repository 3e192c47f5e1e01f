/*
 * Holds a package id and whether the user disabled that usage.
 */
namespace ObmeDor.UI.DataSource;

public record DataSourceUsageProperties(string PackageId, bool UserDisabled);
