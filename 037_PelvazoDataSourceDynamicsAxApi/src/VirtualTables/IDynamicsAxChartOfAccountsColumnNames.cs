/*
 * Exposes read-only column name strings for label, totaling, parent, account number, company and
 * calculation.
 */
namespace Pelvazo.DataSource.DynamicsAx.Api.VirtualTables
{
  public interface IDynamicsAxChartOfAccountsColumnNames
  {
    string Label { get; }
    string Totaling { get; }
    string PelvazoCalculation { get; }
    string Parent { get; }
    string AccountNumber { get; }
    string Company { get; }
  }
}
