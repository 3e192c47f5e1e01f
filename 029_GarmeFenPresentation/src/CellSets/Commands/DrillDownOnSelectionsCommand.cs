/*
 * Command that drills a cell set down. Execute converts the client selections in Selections into
 * data selections and hands them to the injected drill service. Selections has no real default, so
 * it must be assigned before Execute runs.
 */
using System;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.CellSets.Commands;

[AllowsViewers]
public class DrillDownOnSelectionsCommand : ICommand
{
    private readonly ICellSetDrill _cellSetDrill;
    private readonly IClientToDataSelectionsConverter _selectionsConverter;

    public ClientSelections Selections { get; set; } = null!;

    /// <summary>
    /// Both collaborators are required; a null for either throws ArgumentNullException at
    /// construction.
    /// </summary>
    public DrillDownOnSelectionsCommand([NotNull] ICellSetDrill cellSetDrill, [NotNull] IClientToDataSelectionsConverter selectionsConverter)
    {
        if (cellSetDrill == null)
            throw new ArgumentNullException(nameof(cellSetDrill));
        if (selectionsConverter == null)
            throw new ArgumentNullException(nameof(selectionsConverter));

        _cellSetDrill = cellSetDrill;
        _selectionsConverter = selectionsConverter;
    }

    public void Execute()
    {
        // Conversion happens here rather than when Selections is set, so the value current at
        // execution is the one drilled on.
        _cellSetDrill.DrillDown(_selectionsConverter.Convert(Selections));
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
