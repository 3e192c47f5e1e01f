/*
 * A cell value with its formatting: the format string in use and the cube's own, the formatted
 * content, and an error message. HasError and HasContent report those states, and GetProperty
 * reads a cell property by key.
 */
using Pelvazo.Olap;

namespace GarmeFen.Resources.CellSets
{
    public interface IFormattedCell
    {
        string FormatString { get; }
        string CubeFormatString { get; }
        FormattedNumber Content { get; }
        string ErrorMessage { get; }

        bool HasError { get; }

        bool HasContent { get; }

        string GetProperty(string key);
    }
}
