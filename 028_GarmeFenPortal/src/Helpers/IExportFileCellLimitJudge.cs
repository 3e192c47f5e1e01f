using Pelvazo.Helpers;

namespace GarmeFen.Portal.Helpers;

/// <summary>
/// Defines a service that ensures the specified size is below the cell limit for file responses.
/// </summary>
public interface IExportFileCellLimitJudge
{
    /// <summary>
    /// Ensures the specified size is below the cell limit for file responses.
    /// </summary>
    /// <exception cref="BadRequestException">Thrown if the specified size exceeds the cell limit for file responses.</exception>
    void EnsureBelowCellLimit(Size size);
}
