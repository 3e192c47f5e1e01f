/*
 * Number format syntaxes a cell set can use: .NET or Excel.
 */
namespace GarmeFen.Presentation.CellSets;

public enum NumberFormatSyntax
{
    DotNet,
    Excel,
}
