/*
 * Holds a cell set's print settings: page order, alignments, scale mode, fit-to-page counts and
 * scale factor. From these it works out whether printing is fitted along columns or rows only, and
 * where manual page breaks may go. PaginationInfo is the shared state. The row and column views
 * wrap it on each read, and page index lookups pass PageOrder to it. Its RowBreaksModified and
 * ColumnBreaksModified flags decide the ScaledBy checks. UpdatePageScale brings PageScale back in
 * line with Scale and the page counts.
 */
using System;
using System.Drawing.Design;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Pelvazo.Primitives;


namespace GarmeFen.Resources.CellSets
{
    [Serializable]
    public class CellSetPrintDesign
    {
        [ScriptIgnore]
        [JsonIgnore]
        [XmlIgnore]
        public ILinearPaginationInfo RowPaginationInfo
        {
            // A new wrapper is built on every read over whatever PaginationInfo holds then; all
            // three serializers skip it, so only PaginationInfo is stored.
            get { return new RowPaginationInfo(PaginationInfo); }
        }

        [ScriptIgnore]
        [JsonIgnore]
        [XmlIgnore]
        public ILinearPaginationInfo ColumnPaginationInfo
        {
            get { return new ColumnPaginationInfo(PaginationInfo); }
        }

        public PageOrder PageOrder { get; set; }

        public PageAlignment HorizontalAlignment { get; set; }

        public PageScale PageScale { get; set; }

        public int PagesWide { get; set; }

        public int PagesTall { get; set; }

        public PaginationInfo PaginationInfo { get; set; } = new PaginationInfo();

        public PageAlignment VerticalAlignment { get; set; } = PageAlignment.Top;

        public float Scale { get; set; } = 1f;

        public void UpdatePageScale()
        {
            // A reduced scale while PageScale is still 0 switches to Custom, e.g. Scale 0.8 with
            // mode 0 becomes Custom and returns before the second check.
            if (Scale < 1f && PageScale == 0)
            {
                PageScale = PageScale.Custom;
                return;
            }

            // Custom falls back to None only when the scale is exactly 1 again and neither page
            // count is set.
            if (Scale == 1f && PageScale == PageScale.Custom && PagesWide == 0 && PagesTall == 0)
            {
                PageScale = PageScale.None;
            }
        }

        public bool IsFitToColumnsOnly
        {
            get
            {
                // Custom counts as column fit when a width is given and the height is left open,
                // e.g. PagesWide 1 with PagesTall 0.
                return PageScale == PageScale.AllColumnsOnOnePage
                    || (PageScale == PageScale.Custom && PagesWide > 0 && PagesTall == 0);
            }
        }

        public bool ScaledByColumnsOnly
        {
            // Fit to columns holds only while row breaks are untouched; otherwise it can still
            // hold through manually edited column breaks alone.
            get { return (IsFitToColumnsOnly && !PaginationInfo.RowBreaksModified) || ScaledByManualColumnBreak; }
        }

        private bool ScaledByManualColumnBreak
        {
            get
            {
                return PageScale == PageScale.Custom && PagesTall == 0
                    && PaginationInfo.ColumnBreaksModified && !PaginationInfo.RowBreaksModified;
            }
        }

        public bool IsFitToRowsOnly
        {
            get
            {
                return PageScale == PageScale.AllRowsOnOnePage
                    || (PageScale == PageScale.Custom && PagesTall > 0 && PagesWide == 0);
            }
        }

        public bool ScaledByRowsOnly
        {
            get { return (IsFitToRowsOnly && !PaginationInfo.ColumnBreaksModified) || ScaledByManualRowBreak; }
        }

        private bool ScaledByManualRowBreak
        {
            get
            {
                return PageScale == PageScale.Custom && PagesWide == 0
                    && PaginationInfo.RowBreaksModified && !PaginationInfo.ColumnBreaksModified;
            }
        }

        public int GetCellPageIndex(int cellRow, int cellColumn)
        {
            return PaginationInfo.GetCellPageIndex(cellRow, cellColumn, PageOrder);
        }

        public bool CanInsertPageBreaks(int rowIndex, int colIndex)
        {
            return CanInsertColumnBreaks(colIndex) || CanInsertRowBreaks(rowIndex);
        }

        public bool CanInsertColumnBreaks(int colIndex)
        {
            // Column breaks are never allowed at column 0, and only when neither the mode nor
            // PagesWide fixes the page width.
            switch (PageScale)
            {
                case PageScale.AllRowsOnOnePage:
                    return colIndex > 0;
                case PageScale.None:
                    return colIndex > 0;
                case PageScale.Custom:
                    return PagesWide == 0 && colIndex > 0;
                default:
                    return false;
            }
        }

        public bool CanInsertRowBreaks(int rowIndex)
        {
            // Mirrors the column rule: never at row 0, and only when neither the mode nor
            // PagesTall fixes the page height.
            switch (PageScale)
            {
                case PageScale.AllColumnsOnOnePage:
                    return rowIndex > 0;
                case PageScale.None:
                    return rowIndex > 0;
                case PageScale.Custom:
                    return PagesTall == 0 && rowIndex > 0;
                default:
                    return false;
            }
        }
    }
}
