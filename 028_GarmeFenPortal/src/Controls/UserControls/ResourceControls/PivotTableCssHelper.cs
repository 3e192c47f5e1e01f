/*
 * Builds and parses the short CSS class names and selectors that style and locate pivot table
 * cells. Index-to-class methods append a row, column, level, indent or sibling-group number to a
 * fixed prefix, and selector methods combine those classes under the table selector so one
 * generated rule targets the matching cells. The Get methods work the other way, pulling row and
 * column numbers back out of a cell's class attribute with regular expressions. Summary and
 * expand/collapse states map to class names through switches, and a subtotal is styled only while
 * its children are shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.XpressionGrid;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// Collection of helper functions for constructing PivotTable CSS classes and selectors.
    /// </summary>
    internal static class PivotTableCssHelper
    {
        internal const string Prefix = "pt";
        internal const string Main = "ptm";

        internal const string DrillThrough = "dt";

        internal const string Header = "h";
        internal const string Column = "c";
        internal const string Row = "r";
        internal const string Section = "sec";
        internal const string Level = "l";
        internal const string HeaderLevel = "hl";

        // expand/collapse
        internal const string Expandable = "exp";
        internal const string Collapsible = "clp";
        internal const string CanInsertChildren = "ins";
        internal const string CanRemoveChildren = "rem";
        internal const string NoExpandCollapse = "lf";
        internal const string IsExpandedOrCollapsed = "isexp";

        internal const string HideExpandCollapse = "he";
        internal const string HeaderIndent = "i";
        internal const string MemberLevel = "ln";
        internal const string SiblingGroup = "sg";
        internal const string Hidden = "hid";

        internal const string MasterCell = "mstr";
        internal const string SelectCell = "s";

        internal const string SortAscending = "asc";
        internal const string SortDescending = "desc";
        internal const string AddToSorting = "ats";

        internal const string Annotated = "note";

        //Table formatting
        internal const string Blank = "blank";

        //Footnote list
        internal const string FootnoteList = "footnotes";

        // summary/parent
        internal const string Parent = "par";
        internal const string OverallSummary = "sum";
        /// <summary>
        /// Holds two classes separated by a space, so a subtotal element also carries the overall
        /// "sum" class and matches any rule written for it.
        /// </summary>
        internal const string Subtotal = "sum sub";

        // member levels
        internal const string ColumnHeaderParent = "chp";
        internal const string RowHeaderParent = "rhp";

        // summary/parent in headers - different to members in headers
        internal const string HeaderOverallSummary = "hsum";
        /// <summary>
        /// Like Subtotal, this yields two classes, so header subtotals also match rules aimed at
        /// "hsum".
        /// </summary>
        internal const string HeaderSubtotal = "hsum hsub";

        internal const string NonLeafHeader = "nlh";
        internal const string LeafHeader = "lh";
        internal const string EmptyQuery = "empty";

        internal const string PrimaryRow = "pr";
        internal const string AlternateRow = "ar";

        // table formatting
        internal const string LastColumn = "lc";
        internal const string LastRow = "lr";
        internal const string IsNegative = "neg";
        internal const string IsSignFlipped = "flp";

        internal static string TableClass => Prefix;
        /// <summary>
        /// Every selector below starts with this, so generated rules reach only cells inside tables
        /// that carry the "pt" class.
        /// </summary>
        internal static string TableSelector => "table." + TableClass;

        // Select Label and Slicer Header cells (upper left corner)
        internal static string TableSelectCellClass => "pts";

        #region Member levels

        /// <summary>
        /// Converts the index to a string including the class prefix.
        /// </summary>
        /// <param name="firstIndex"></param>
        /// <param name="length"></param>
        /// <param name="indexToClass"></param>
        /// <returns></returns>
        private static string IndicesToClasses(int firstIndex, int length, Func<int, string> indexToClass)
        {
            // Builds one class per index in the range from firstIndex up to firstIndex + length -
            // 1, for example firstIndex 2 and length 3 produce classes for 2, 3 and 4; a length of
            // zero or less adds nothing.
            var classes = new List<string>();

            for (var index = firstIndex; index < firstIndex + length; index++)
            {
                classes.Add(indexToClass(index));
            }

            // The classes are joined with a single space so the result can go straight into a
            // class attribute and match each class separately.
            return classes.Join(" ");
        }

        #region Header Member Rows

        internal static string MemberLevelToClass(int memberLevel)
        {
            return MemberLevel + memberLevel.ToPlainString();
        }

        /// <summary>
        /// Requires the cell to carry both the header class passed in and the member level class,
        /// for example level 2 gives a "td" selector with the extra class built from "ln" and 2.
        /// </summary>
        internal static string MemberLevelSelector(string headerClass, int memberLevel)
        {
            return TableSelector + " td." + headerClass + "." + MemberLevelToClass(memberLevel);
        }

        #endregion

        #region Header Member Columns

        internal static string HeaderLevelToClass(int headerLevel)
        {
            return HeaderLevel + headerLevel.ToPlainString();
        }

        /// <summary>
        /// Gives a header cell spanning several levels a class for every level it covers, so a rule
        /// written for any of those levels reaches it.
        /// </summary>
        internal static string HeaderLevelsToClass(int headerLevel, int levelSpan)
        {
            return IndicesToClasses(headerLevel, levelSpan, HeaderLevelToClass);
        }

        #endregion

        #region Row Header Member Indents
        internal static string RowHeaderIndentsToClass(int indents)
        {
            return "rhi" + indents.ToPlainString();
        }

        internal static string RowHeaderIndentsSelector(int indents)
        {
            return TableSelector + " td." + RowHeaderIndentsToClass(indents);
        }

        #endregion

        #region SiblingGroups

        internal static string SiblingGroupIdToClass(int siblingGroupId)
        {
            return SiblingGroup + siblingGroupId.ToPlainString();
        }
        #endregion

        #endregion

        #region Columns

        /// <summary>
        /// The header-level class sits on the row and the column header class on the cell, so the
        /// rule matches only that column within that level; ".lc" is the literal LastColumn class
        /// and narrows the rule to the last column.
        /// </summary>
        internal static string ColumnHeaderSelector(int headerLevel, int columnIndex, bool isLastColumn)
        {
            var lastColumn = isLastColumn ? ".lc" : string.Empty;
            return TableSelector + " ." + HeaderLevelToClass(headerLevel) + " td." + ColumnToHeaderClass(columnIndex) + lastColumn;
        }

        internal static string ColumnSelector(int columnIndex)
        {
            // The :not clause drops cells that also carry the header class, so column width or
            // styling rules reach data cells only.
            return TableSelector + " tr td." + ColumnToClass(columnIndex) + ":not(." + HeaderClass + ")";
        }

        internal static string ColumnToHeaderClass(int columnIndex)
        {
            return "hc" + columnIndex.ToPlainString();
        }

        internal static string ColumnToClass(int columnIndex)
        {
            return "c" + columnIndex.ToPlainString();
        }

        internal static string ColumnToSelectorClass(int columnIndex)
        {
            return "sc" + columnIndex.ToPlainString();
        }

        /// <summary>
        /// To handle list of cascading css classes, get the last (relevant) match.
        /// </summary>
        /// <param name="allClasses"></param>
        /// <returns></returns>
        internal static string GetColumnClass(string allClasses)
        {
            // The pattern is unanchored, so it also matches the "c" plus digits inside classes
            // such as "hc3", "sc3" or "rhc1"; taking the last match relies on the column class
            // coming after those, e.g. "hc2 c5" yields "c5".
            var matches = Regex.Matches(allClasses, "c[0-9]+");
            // With no match the index is -1 and the MatchCollection indexer throws, so callers
            // must pass classes that contain a column class.
            return matches[matches.Count - 1].Value;
        }

        internal static string GetFirstColumnClass(string allClasses)
        {
            // Takes the first match instead, so for "c3 c7" this gives "c3" while GetColumnClass
            // gives "c7"; an empty match list throws here too.
            return Regex.Matches(allClasses, "c[0-9]+")[0].Value;
        }

        internal static string ColumnsToHeaderClasses(int columnIndex, int colSpan)
        {
            return IndicesToClasses(columnIndex, colSpan, ColumnToHeaderClass);
        }

        #region other
        // selectors are top or left headers for the editable pivot interface for slicing/paging
        internal static string ColumnSelectorCellClass => "sc";
        internal static string ColumnSelectorRowClass => "scr";

        // column corner header cell (top-left area of grid) - this is to avoid an unstyled table cell
        internal static string ColumnHeaderSelectorCellClass => "sch";

        #endregion

        #endregion

        #region Rows
        internal static string RowHeaderSelector(int headerLevel, int rowIndex, bool isLastRow)
        {
            var rowClass = RowToClass(rowIndex);
            var levelClass = HeaderLevelToClass(headerLevel);

            var lastRowClass = isLastRow ? ".lr" : string.Empty;

            // support cascading style within components through overriding
            var defaultSelector = TableSelector + " ." + rowClass + " td." + levelClass + lastRowClass;
            // primary row - overriden by class 'hir'
            var primarySelector = TableSelector + " .pr." + rowClass + " td." + levelClass + lastRowClass;
            // alternate row - overriden by class 'har'
            var alternateSelector = TableSelector + " .ar." + rowClass + " td." + levelClass + lastRowClass;

            // These extra variants add the non-leaf header class, making the selector more
            // specific so the rule still wins over rules aimed at non-leaf headers in primary and
            // alternate rows.
            var primarySelector2 = TableSelector + " .pr." + rowClass + " td.nlh." + levelClass + lastRowClass;
            var alternateSelector2 = TableSelector + " .ar." + rowClass + " td.nlh." + levelClass + lastRowClass;

            // The five selectors form one comma-separated group, so a single rule body applies to
            // the cell whichever row type or header kind it carries.
            return new[] { defaultSelector, primarySelector, alternateSelector, primarySelector2, alternateSelector2 }.Join(", ");
        }

        internal static string RowSelector(int rowIndex)
        {
            // As in ColumnSelector, header cells are excluded so only data cells in the row match.
            return TableSelector + " tr td." + RowToClass(rowIndex) + ":not(." + HeaderClass + ")";
        }

        internal static string RowHeaderColumnToClass(int rowHeaderColumn)
        {
            return RowHeaderColumnClass + rowHeaderColumn.ToPlainString();
        }

        internal static string RowToClass(int rowIndex)
        {
            return "r" + rowIndex.ToPlainString();
        }

        internal static string RowToSelectorClass(int rowIndex)
        {
            return "sr" + rowIndex.ToPlainString();
        }

        internal static string RowToHeaderClass(int rowIndex)
        {
            return "hr" + rowIndex.ToPlainString();
        }

        /// <summary>
        /// To handle list of cascading css classes, get the last (relevant) match.
        /// </summary>
        /// <param name="allClasses"></param>
        /// <returns></returns>
        internal static string GetRowClass(string allClasses)
        {
            var matches = Regex.Matches(allClasses, "r[0-9]+");
            return matches[matches.Count - 1].Value;
        }

        internal static string GetFirstRowClass(string allClasses)
        {
            return Regex.Matches(allClasses, "r[0-9]+")[0].Value;
        }

        internal static bool HasColumnClass(string allClasses)
        {
            // Only tests for "c" followed by digits anywhere in the string, so header classes such
            // as "hc4" or "rhc0" also count as a column class.
            var regex = new Regex(@"c(\d+)");
            return regex.IsMatch(allClasses);
        }

        internal static bool HasColumnClassAndNotHeader(string cssClass)
        {
            // Row header cells carry "rhc" plus a number, which contains a column-like match, so
            // they are checked for and excluded first.
            var isRowHeaderCell = cssClass.Contains(RowHeaderColumnClass);

            return !isRowHeaderCell && HasColumnClass(cssClass);
        }

        internal static int GetRowIndex(string allClasses)
        {
            var rowClass = GetRowClass(allClasses);
            var regex = new Regex(@"r(\d+)");
            var match = regex.Match(rowClass);
            // Parses the digits with the invariant culture; for "pr r3 r7" GetRowClass picks "r7"
            // and this returns 7, while GetFirstRowIndex returns 3. A digit run too long for an
            // int makes int.Parse throw.
            return int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
        }

        internal static int GetFirstRowIndex(string allClasses)
        {
            var rowClass = GetFirstRowClass(allClasses);
            var regex = new Regex(@"r(\d+)");
            var match = regex.Match(rowClass);
            return int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
        }

        internal static int GetColumnIndex(string allClasses)
        {
            var colClass = GetColumnClass(allClasses);
            var regex = new Regex(@"c(\d+)");
            var match = regex.Match(colClass);
            return int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
        }

        internal static int GetFirstColumnIndex(string allClasses)
        {
            var colClass = GetFirstColumnClass(allClasses);
            var regex = new Regex(@"c(\d+)");
            var match = regex.Match(colClass);
            return int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
        }

        internal static string RowsToHeaderClasses(int rowIndex, int rowSpan)
        {
            // Gives a header spanning several rows a "hr" class for each row index it covers,
            // starting at rowIndex.
            return IndicesToClasses(rowIndex, rowSpan, RowToHeaderClass);
        }

        #region other
        internal static string RowSelectorCellClass => "sr";
        internal static string RowHeaderSelectorCellClass => "srh";

        internal static string HierarchyHeaderSelector(int sectionIndex)
        {
            // Matches a section header cell in the row header area by both its section header
            // class and the row header column class for the given section index.
            return TableSelector + " td." + RowHeaderSectionHeaderClass + "." + RowHeaderColumnToClass(sectionIndex);
        }
        #endregion

        #endregion

        #region Collapse/Expand

        /// <summary>
        /// Each expandable state has its own class; any other value, including states with no
        /// expand or collapse action, falls to the default "lf".
        /// </summary>
        internal static string ExpandableStateToClass(ExpandableState expandableState)
        {
            switch (expandableState)
            {
                case ExpandableState.Expandable:
                    return Expandable;
                case ExpandableState.Collapsible:
                    return Collapsible;
                case ExpandableState.CanInsertChildren:
                    return CanInsertChildren;
                case ExpandableState.CanRemoveChildren:
                    return CanRemoveChildren;
                default:
                    return NoExpandCollapse;
            }
        }
        #endregion

        #region Cells

        // Set column width within Pivot Column Header, Column Selector, and Data
        // but not hidden member.
        internal static string CellSelector(int row, int col)
        {
            // The row class is required on both the row and the cell, so a cell moved or spanning
            // from another row does not pick up this row's rule.
            return TableSelector + " tr." + RowToClass(row) + " td." + RowToClass(row) + "." + ColumnToClass(col);
        }

        #endregion

        #region Column Header

        internal static string HeaderClass => "pth";
        internal static string ColumnHeaderClass => "ptch";

        internal static string ColumnHeaderRowClass => ColumnHeaderClass + "r";
        internal static string ColumnHeaderRowSelector(int level)
        {
            // Returns a selector without the table prefix, matching a column header row at the
            // given level, e.g. level 1 pairs "ptchr" with the level class built from "hl" and 1.
            return "tr." + ColumnHeaderRowClass + "." + HeaderLevelToClass(level);
        }

        #endregion

        #region Row Header

        internal static string RowHeaderClass => "ptrh";

        internal static string RowHeaderColumnClass => "rhc";

        #region X-Axis Section Header
        internal static string RowHeaderSectionHeaderClass => "rsech";
        #endregion

        #endregion

        #region selection cells
        internal static string MasterSelectCellClass => "mstrs";

        #endregion

        #region Summary
        internal static string SummaryCellClass(SummaryType summaryType, ExpandableState expandableState)
        {
            switch (summaryType)
            {
                case SummaryType.None:
                    return string.Empty;

                case SummaryType.OverallSummary:
                    return OverallSummary;

                case SummaryType.Subtotal:
                    // A subtotal gets its classes only when IsSummaryCellStyled holds, that is
                    // when its state is Collapsible; in any other state it renders like a plain
                    // cell.
                    return IsSummaryCellStyled(summaryType, expandableState) ? Subtotal : string.Empty;

                default:
                    // Any SummaryType value not listed above throws rather than returning an
                    // unstyled class.
                    throw new InvalidOperationException("Unexpected summary type.");
            }
        }

        internal static string HeaderSummaryClass(SummaryType summaryType, ExpandableState expandableState)
        {
            switch (summaryType)
            {
                case SummaryType.None:
                    return string.Empty;

                case SummaryType.OverallSummary:
                    return HeaderOverallSummary;

                case SummaryType.Subtotal:
                    return IsSummaryCellStyled(summaryType, expandableState) ? HeaderSubtotal : string.Empty;

                default:
                    throw new InvalidOperationException("Unexpected summary type.");
            }
        }

        public static bool IsSummaryCellStyled(SummaryType summaryType, ExpandableState expandableState)
        {
            // True for every overall summary, and for a subtotal only when it is collapsible, i.e.
            // its children are on display; SummaryType.None is never styled.
            return summaryType == SummaryType.OverallSummary ||                                                    // 'Overall' summary
                (summaryType == SummaryType.Subtotal && expandableState == ExpandableState.Collapsible);    // 'Collapsible' summary cell - i.e. Children are displayed
        }
        #endregion
    }
}
