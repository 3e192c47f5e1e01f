/*
 * Record naming the table that holds a foreign key.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

public record TableLink(TableName ForeignKeyTable);
