/*
 * Plain result holders: leaf values with the next sibling's value, and a child count with a leaf
 * flag.
 */
using System.Collections.Generic;

namespace Pelvazo.Olap.Adomd;

public class LeafValueResult
{
    public IReadOnlyList<string> FirstLeafValues = null!;

    public string? FirstLeafNextSiblingValue = null!;
}

public class IsLeafResult
{
    public int ChildCount;
    public bool IsLeaf;
}
