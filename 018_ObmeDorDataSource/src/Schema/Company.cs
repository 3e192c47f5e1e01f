namespace ObmeDor.DataSource.Schema;


/// <summary>
/// Defines a contract describing a singular company.
/// </summary>
/// <param name="Caption">The name of the company.</param>
/// <param name="Value">The unique value representing the company.</param>
public record Company(string Caption, CompanyValue Value);
