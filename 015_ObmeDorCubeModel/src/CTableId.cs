/*
 * Wraps a table id string in its own type, passing it to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class CTableId : CaseInsensitiveTypedString
{
    public CTableId(string value) : base(value) { }
}
