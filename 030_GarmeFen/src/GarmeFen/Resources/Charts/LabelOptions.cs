/*
 * Bit flags for what a chart label shows, which can be combined. All is 1 | 2 | 4 = 7, and None is
 * 0, meaning no label parts.
 */
using System;
using Pelvazo.Attributes;

namespace GarmeFen.Resources.Charts
{
    [Flags, TypeScriptEnum("Pelvazo")]
    public enum LabelOptions
    {
        None     = 0,
        Value    = 0b0000_0001,
        Series   = 0b0000_0010,
        Category = 0b0000_0100,
        All      = Value | Series | Category
    }
}
