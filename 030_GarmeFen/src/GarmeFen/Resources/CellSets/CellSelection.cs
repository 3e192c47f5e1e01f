/*
 * Holds an optional tuple together with two node selections, and derives whether the selected cell
 * counts as blank.
 */
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets;

public class CellSelection
{

    public CellSelection(IPelvazoTuple? tuple, NodeSelection node1, NodeSelection node2)
    {
        Tuple = tuple;
        Node1 = node1;
        Node2 = node2;
    }

    public IPelvazoTuple? Tuple { get; private set; }
    public NodeSelection Node1 { get; }
    public NodeSelection Node2 { get; }

    /// <summary>
    /// A blank node that is also a placeholder does not make the cell blank.
    /// </summary>
    public bool IsBlank => (Node1.IsBlank && !Node1.IsPlaceholder) || (Node2.IsBlank && !Node2.IsPlaceholder);
}
