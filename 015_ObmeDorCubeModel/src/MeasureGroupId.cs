/*
 * Wraps measure group ids in their own type over CaseInsensitiveTypedString.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class MeasureGroupId : CaseInsensitiveTypedString
{
    public MeasureGroupId(string value) : base(value) { }
}
