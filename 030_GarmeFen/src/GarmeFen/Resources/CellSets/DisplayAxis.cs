/*
 * Names which chart axes are displayed; Both is the zero value, so an unset field means both axes.
 */
using System;

namespace GarmeFen.Resources.CellSets
{
    [Serializable]
    public enum DisplayAxis
    {
        Both,
        XAxisOnly,
        YAxisOnly
    }
}
