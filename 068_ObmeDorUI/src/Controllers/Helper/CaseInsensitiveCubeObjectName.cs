/*
 * Wraps a cube object name by handing it to the CaseInsensitiveTypedString base, and adds no
 * members of its own.
 */
using Pelvazo.Primitives;

namespace ObmeDor.UI.Controllers.Helper;

public class CaseInsensitiveCubeObjectName: CaseInsensitiveTypedString
    {
    public CaseInsensitiveCubeObjectName(string value) : base(value)
        {
        }
    }
