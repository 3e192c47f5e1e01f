using Pelvazo.Attributes;

namespace ObmeDor.UI.Models
{
    /// <summary>
    /// Version of the selected solution.
    /// </summary>
    /// <param name="IsApproved">Gets whether the version is approved to be installed.</param>
    /// <param name="Version">Gets the solution version.</param>
    [UsedInTypeScript]
    public record SolutionVersion( bool IsApproved, string Version );
}
