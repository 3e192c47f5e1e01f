/*
 * Looks up an addressed cell in a cell-set snapshot by its major and minor tuples, then turns that
 * cell's BackColor property into a theme component through the theme manager.
 */
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using Pelvazo.Colors;

namespace GarmeFen.Presentation.CellSets
{
    public class CellSetSnapshotColorProvider : ICellSetColorProvider
    {
        private readonly ICellSetSnapshot snapshot;
        private readonly IThemeManager themeManager;

        public CellSetSnapshotColorProvider(ICellSetSnapshot snapshot, IThemeManager themeManager)
        {
            this.snapshot = snapshot;
            this.themeManager = themeManager;
        }

        public ComponentValueInfo GetColor(IAddressedCell cell)
        {
            var formattedCell = snapshot.CellByMajorMinor(cell.MajorTuple, cell.MinorTuple);
            if (formattedCell != null)
            {
                var colorText = formattedCell.GetProperty("BackColor");
                if (colorText != null)
                {
                    var colorComponentHtml = colorText.GetHtmlColorFromCubeColor();
                    return themeManager.CreateComponent(colorComponentHtml);
                }
            }

            // This is reached when no cell matches the tuples or the matched cell has no
            // BackColor, so callers get null instead of a color.
            return null;
        }
    }
}
