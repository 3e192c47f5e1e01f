using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.DataSource.Schema;


/// <summary>
/// Defines a General Ledger table identifier scoped to a company.
/// </summary>
/// <param name="TableId">The table identifier.</param>
/// <param name="Company">The company.</param>
public record CompanyTableId(TableId TableId, CompanyValue Company);
