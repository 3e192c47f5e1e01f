/*
 * Contract for paging a cell set result. It exposes the paging rectangle, the current page, and
 * horizontal and vertical page counts, and it records the most recent full size.
 */
using Pelvazo.Helpers;
using Pelvazo.Olap.Query;

namespace GarmeFen.Presentation.CellSets;

public interface ICellSetPageManager
{
    IPagingRectangle PagingRectangle { get; }
    int CurrentPage { get; }
    int HorizontalPages { get; }
    int VerticalPages { get; }
    bool HasResult { get; }

    void UpdateMostRecentFullSize(Size value);
    void UseDefaultMostRecentFullSize();
    void GoToPreviousRow();
    void GoToNextRow();
    void GoToPage(int newPage);
    /// <summary>
    /// Takes an offset relative to the current page, unlike GoToPage and ChangeToPage, which take a
    /// page number.
    /// </summary>
    void AdjustPage(int offset);
    void ChangeToPage(int newPage);
}
