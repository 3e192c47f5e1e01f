/*
 * How a dashboard cell is split, if at all; None is the zero value.
 */
using System;

namespace GarmeFen.Resources.Dashboards
{
    [Serializable]
    public enum CellSplitDirection
    {
        None,
        Horizontal,
        Vertical
    }
}
