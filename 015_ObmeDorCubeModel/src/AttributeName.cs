/*
 * Wraps attribute names in their own type over CaseInsensitiveTypedString.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class AttributeName : CaseInsensitiveTypedString
{
    public AttributeName(string value) : base(value) { }
}
