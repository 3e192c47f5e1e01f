/*
 * Holds the preview row limit and converts a source preview size into a row count.
 */
namespace ObmeDor.Core.DomainModel.Preview;

public class PreviewSettings
{
    public PreviewSettings(int numberOfRows)
    {
        NumberOfRows = numberOfRows;
    }

    public static PreviewSettings Unlimited => new PreviewSettings(int.MaxValue);

    public int NumberOfRows { get; }

    /// <summary>
    /// None gives 0, Regular gives NumberOfRows, and Unlimited gives null, meaning no limit. With
    /// NumberOfRows 1000, Regular gives 1000. Any other enum value throws.
    /// </summary>
    public int? NumberOfRowsToUseFor(SourcePreviewSize previewSize) => previewSize switch
    {
        SourcePreviewSize.None => 0,
        SourcePreviewSize.Regular => NumberOfRows,
        SourcePreviewSize.Unlimited => null,
        _ => throw new ArgumentOutOfRangeException(nameof(previewSize))
    };
}
