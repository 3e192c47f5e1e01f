namespace GarmeFen.Portal.Helpers.Admin.Database;

/// <summary>
/// Provides the name for the computer account as <c>DOMAIN\computername$</c>
/// </summary>
public interface IComputerAccountNameProvider
{
    /// <summary>
    /// Example: domain CORP and computer WEB01 give CORP\WEB01$.
    /// </summary>
    string ComputerAccountName { get; }
}
