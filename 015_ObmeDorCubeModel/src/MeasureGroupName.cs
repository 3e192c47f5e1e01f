/*
 * Wraps measure group names in their own type over CaseInsensitiveTypedString.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class MeasureGroupName : CaseInsensitiveTypedString
{
    public MeasureGroupName(string value) : base(value) { }
}
