/*
 * Command that drills a cell set up. Execute converts the client selections held in Selections
 * into data selections and passes them to the drill service's DrillUp. Selections must be assigned
 * before Execute runs.
 */
using System;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.CellSets.Commands;

[AllowsViewers]
public class DrillUpFromSelectionsCommand : ICommand
{
    private readonly ICellSetDrill _drill;
    private readonly IClientToDataSelectionsConverter _selectionsConverter;

    public ClientSelections Selections { get; set; } = null!;

    /// <summary>
    /// A null for either dependency throws ArgumentNullException immediately.
    /// </summary>
    public DrillUpFromSelectionsCommand([NotNull] ICellSetDrill drill, [NotNull] IClientToDataSelectionsConverter selectionsConverter)
    {
        if (drill == null)
            throw new ArgumentNullException(nameof(drill));
        if (selectionsConverter == null)
            throw new ArgumentNullException(nameof(selectionsConverter));

        _drill = drill;
        _selectionsConverter = selectionsConverter;
    }

    public void Execute()
    {
        // The converter runs on each Execute, using whatever Selections holds at that moment.
        _drill.DrillUp(_selectionsConverter.Convert(Selections));
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
