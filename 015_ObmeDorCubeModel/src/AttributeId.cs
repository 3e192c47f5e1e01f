/*
 * Wraps attribute ids in their own type over CaseInsensitiveTypedString.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class AttributeId : CaseInsensitiveTypedString
{
    public AttributeId(string value) : base(value) { }
}
